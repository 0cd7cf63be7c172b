/*
 * Identifies one address type by Id inside EmployeeResponseAddress.AddressTypes.
 */
namespace Sage.HR.Models.Erm.Api
{
    public class AddressType
    {
        public string Id { get; set; }
    }
}
