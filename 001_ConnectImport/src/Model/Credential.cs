using System.Security;

namespace ConnectImport.Model
{
    /// <summary>
    /// The account the import runs under. The password stays in a SecureString.
    /// </summary>
    public class Credential
    {
        public string Login { get; set; } = "";
        public SecureString Password { get; set; } = new SecureString();
    }
}
