/*
 * Multipart body sending the activation key, which is marked required and labelled activationKey.
 */
using PmePaieApiClient.Core.Client;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace PmePaieLpdHelper.Models.Activate
{
    [Serializable]
    public class ActivateBody : ApiMultipartDataBody
    {
        [Required]
        [DisplayName("activationKey")]
        public string ActivationKey { get; set; }
    }
}
