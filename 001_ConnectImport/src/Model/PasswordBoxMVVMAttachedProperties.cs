using System.Security;
using System.Windows;

namespace ConnectImport.Model
{
    /// <summary>
    /// A PasswordBox's password cannot be bound, so its window pushes each change into this
    /// attached property, whose binding hands it on to the view model.
    /// </summary>
    public static class PasswordBoxMVVMAttachedProperties
    {
        public static readonly DependencyProperty EncryptedPasswordProperty =
            DependencyProperty.RegisterAttached("EncryptedPassword", typeof(SecureString), typeof(PasswordBoxMVVMAttachedProperties));

        public static SecureString GetEncryptedPassword(DependencyObject obj)
        {
            return (SecureString)obj.GetValue(EncryptedPasswordProperty);
        }

        public static void SetEncryptedPassword(DependencyObject obj, SecureString value)
        {
            obj.SetValue(EncryptedPasswordProperty, value);
        }
    }
}
