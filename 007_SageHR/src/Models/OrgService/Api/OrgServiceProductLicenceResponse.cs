/*
 * One product licence record with its subscription, product and licence type. The DataType
 * attributes only describe the dates and do not change parsing, and Expires stays
 * DateTime.MinValue if absent.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Sage.HR.Models.OrgService.Api
{
    public class OrgServiceProductLicenceResponse
    {
        public string Id { get; set; }
        public string ProductSubscriptionId { get; set; }
        public string Product { get; set; }
        public string ProductLicenseType { get; set; }
        [DataType(DataType.DateTime)]
        public DateTime Expires { get; set; }
        [DataType(DataType.DateTime)]
        public DateTime CreatedAt { get; set; }
        public string CreatedBy { get; set; }
        [DataType(DataType.DateTime)]
        public DateTime UpdatedAt { get; set; }
        public string UpdatedBy { get; set; }
    }
}
