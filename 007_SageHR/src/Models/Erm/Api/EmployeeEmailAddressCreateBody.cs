/*
 * Body for creating an employee email: the address text, a type given only by Id, and a main flag.
 */
using Sage.HR.Core;

namespace Sage.HR.Models.Erm.Api
{
    public class EmployeeEmailAddressCreateBody : ApiNewtonsoftJsonBody
    {
        public Emailtype EmailType { get; set; }
        public string EmailAddress { get; set; }
        public bool IsMainEmail { get; set; }
    }
    public class Emailtype
    {
        public string Id { get; set; }
    }
}
