/*
 * Modal password prompt backed by InputPasswordBoxViewModel. Each change in the PasswordBox copies
 * its SecureString into an attached property. EncryptedPassword reads the view model's value once
 * the dialog has closed with true.
 */
using ConnectImport.Model;
using ConnectImport.ViewModel;
using System.Diagnostics.CodeAnalysis;
using System.Security;
using System.Windows;
using System.Windows.Controls;

namespace ConnectImport.View
{
    /// <summary>
    /// Logique d'interaction pour InputPasswordBox.xaml
    /// </summary>
    public partial class InputPasswordBox : Window
    {
        public InputPasswordBox(string Prompt, string Title, SecureString Default)
        {
            InitializeComponent();

            // Create the DataContext
            DataContext = new InputPasswordBoxViewModel(Prompt, Title, Default);
        }

        public SecureString EncryptedPassword
        {
            get
            {
                return ((InputPasswordBoxViewModel)this.DataContext).PasswordSecureString;
            }
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        /// <summary>
        /// SecurePassword is not a dependency property and cannot be bound in XAML, so each change
        /// is copied into the attached property by hand.
        /// </summary>
        private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            PasswordBox pb = sender as PasswordBox;
            PasswordBoxMVVMAttachedProperties.SetEncryptedPassword(pb, pb.SecurePassword);
        }
    }
}
