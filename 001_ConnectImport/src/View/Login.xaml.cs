/*
 * Modal login dialog over a LoginViewModel. The password box feeds each change into an attached
 * property, and the buttons close the dialog with false or true. Cred returns the view model's
 * credential, which Launcher uses only when the result is true.
 */
using ConnectImport.Model;
using ConnectImport.ViewModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;

namespace ConnectImport.View
{
    /// <summary>
    /// Logique d'interaction pour Login.xaml
    /// </summary>
    public partial class LoginView : Window
    {
        public LoginView()
        {
            InitializeComponent();
            DataContext = new LoginViewModel();
        }

        private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            PasswordBox pb = sender as PasswordBox;
            // Each change is pushed into the attached property, whose TwoWay binding updates the
            // credential.
            PasswordBoxMVVMAttachedProperties.SetEncryptedPassword(pb, pb.SecurePassword);
        }

        private void BtnAnnuler_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        /// <summary>
        /// Returns whatever the view model holds, however the dialog closed, so the caller must
        /// check the dialog result.
        /// </summary>
        public Credential Cred
        {
            get
            {
                return ((LoginViewModel)this.DataContext).UserCredential;
            }
        }
    }

}
