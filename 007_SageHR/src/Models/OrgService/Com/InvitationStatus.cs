/*
 * Declares two COM-visible status enums, one for invitations and one for product instances, each
 * with explicit values. Names that appear in both do not share numbers: Pending is 0 and 5,
 * Unknown is 5 and 8, so the two enums are not interchangeable.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices; // For COM attributes
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Sage.HR.Models.OrgService.Com
{
    #region InvitationStatus

    [Guid("68F16FCD-9F7C-4A6F-9BCB-15A761984714")]
    [ComVisible(true)]
    public enum InvitationStatus
    {
        Pending = 0,
        Accepted = 1,
        Declined = 2,
        Failed = 3,
        Canceled = 4,
        Unknown = 5,
        Error = 6
    }
    #endregion InvitationStatus

    #region ProductInstanceStatus

    [Guid("3B5F04A6-C5E4-48D5-8503-11019179409B")]
    [ComVisible(true)]
    public enum ProductInstanceStatus
    {
        Active = 0,
        Blocked = 1,
        Cancelled = 2,
        Expired = 3,
        NoLicense = 4,
        Pending = 5,
        Reset = 6,
        Transferring = 7,
        Unknown = 8
    }
    #endregion ProductInstanceStatus
}
