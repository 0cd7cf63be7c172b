/*
 * Modal text prompt. The prompt, title and default go into an InputBoxViewModel, the buttons close
 * the dialog with false or true, and Response afterwards reads the view model's text.
 */
using ConnectImport.ViewModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace ConnectImport.View
{
    /// <summary>
    /// Logique d'interaction pour inputBox.xaml
    /// </summary>
    public partial class InputBox : Window
    {
        public InputBox(string Prompt, string Title, string Default)
        {
            InitializeComponent();

            // Create the DataContext
            DataContext = new InputBoxViewModel(Prompt, Title, Default);
        }

        /// <summary>
        /// The value comes from the view model whichever button closed the dialog, so callers
        /// should check the ShowDialog result first.
        /// </summary>
        public string Response
        {
            get
            {
                return ((InputBoxViewModel)this.DataContext).Response;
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
    }
}
