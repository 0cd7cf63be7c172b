using ConnectImport.Model;

namespace ConnectImport.ViewModel
{
    /// <summary>
    /// The login window binds the credential's login, and its password through
    /// PasswordBoxMVVMAttachedProperties.
    /// </summary>
    class LoginViewModel
    {
        public Credential UserCredential { get; set; } = new Credential();
    }
}
