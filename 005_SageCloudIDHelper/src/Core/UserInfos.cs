/*
 * Holds a user's names and email. FullName joins the non-blank names with one space, so ("Ann",
 * null) gives "Ann" and two blanks give "".
 */
using Sage.CloudID.Helper.ComModels;
using System.Linq;

namespace Sage.CloudID.Helper.Core
{
    class UserInfos : IUserInfos
    {

        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string FullName
        {
            get
            {
                return string.Join(" ", new string[] { FirstName, LastName }.Where(s => !string.IsNullOrWhiteSpace(s)));
            }
        }
    }
}
