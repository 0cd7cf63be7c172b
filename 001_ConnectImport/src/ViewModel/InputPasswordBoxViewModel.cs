/*
 * Holds the prompt texts and starting password for the password window. PasswordSecureString
 * receives the SecureString object that was passed in, not a copy of it.
 */
using System.Security;

namespace ConnectImport.ViewModel
{
    /// <summary>
    /// PasswordSecureString starts as the default value given.
    /// </summary>
    class InputPasswordBoxViewModel
    {
        public string Prompt { get; }
        public string Title { get; }
        public SecureString PasswordSecureString { get; set; }

        public InputPasswordBoxViewModel(string Prompt, string Title, SecureString Default)
        {
            this.Prompt = Prompt;
            this.Title = Title;
            PasswordSecureString = Default;
        }
    }
}
