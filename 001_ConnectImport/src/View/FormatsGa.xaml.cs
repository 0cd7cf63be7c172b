/*
 * Modal picker that lists GA formats taken from FormatsGaViewModel. The select button stores the
 * highlighted list item in the view model and closes with true, after which Response returns that
 * item's code.
 */
using ConnectImport.Model;
using ConnectImport.ViewModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;

namespace ConnectImport.View
{
    /// <summary>
    /// Logique d'interaction pour FormatsGa.xaml
    /// </summary>
    public partial class FormatsGa : Window
    {
        public FormatsGa()
        {
            InitializeComponent();

            // Create the DataContext
            DataContext = new FormatsGaViewModel();            
            lstFormatGa.ItemsSource = ((FormatsGaViewModel)this.DataContext).formatsGa;
        }
        /// <summary>
        /// Read this only after ShowDialog returns true, because selectedItem is assigned in the
        /// select handler.
        /// </summary>
        public string Response
        {
            get
            {
                return ((FormatsGaViewModel)this.DataContext).selectedItem.CodeFormatGa;
            }
        }
        private void BtnAnnuler_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;            
        }       

        private void BtnSelectionner_Click(object sender, RoutedEventArgs e)
        {
            ((FormatsGaViewModel)this.DataContext).selectedItem = (FormatGa)lstFormatGa.SelectedItem;
            this.DialogResult = true;
        }        
    }
}
