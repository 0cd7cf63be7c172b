/*
 * Response carrying the Guid token returned after creating an account user.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Sage.HR.Models.OrgService.Api
{
    public class OrgServiceAccountUserResponse
    {
        [Required]
        public Guid Token;
    }
}
