/*
 * One product instance as returned by the organisation service, tying a product code and tenant to
 * an account and business, with status, trial flag and licence type codes.
 */
namespace Sage.HR.Models.OrgService.Api
{
    public class OrgServiceProductInstancesResponse
    {
        public string Id { get; set; }
        public string AccountId { get; set; }
        public string BusinessId { get; set; }
        public string TenantId { get; set; }
        public string Name { get; set; }
        public string Status { get; set; }
        public bool Conflict { get; set; }
        public string ProductCode { get; set; }
        public bool Trial { get; set; }
        public string[] ProductLicenseTypeCodes { get; set; }
        public string ProductType { get; set; }
    }
}
