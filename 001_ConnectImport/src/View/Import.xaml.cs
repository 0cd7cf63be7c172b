/*
 * ImportWindow creates an ImportViewModel as its DataContext and exposes that view model's
 * credential. The three converters map a status string to an icon image for one-way bindings.
 * "Warning" and "Error" give a red variant, while any other value, including null, gives the plain
 * icon. The exception is FileStatusConverter, which shows a green icon for "Success".
 */
using ConnectImport.Model;
using ConnectImport.Tools;
using ConnectImport.ViewModel;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace ConnectImport.View
{
    /// <summary>
    /// Logique d'interaction pour ImportWindow.xaml
    /// </summary>
    public partial class ImportWindow : Window
    {
        /// <summary>
        /// The view model is created here, so it already exists when Launcher assigns Cred.
        /// </summary>
        public ImportWindow()
        {
            InitializeComponent();
            DataContext = new ImportViewModel();           
        }
        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The setter ignores null, so assigning null leaves the view model's existing credential
        /// unchanged.
        /// </summary>
        public Credential Cred
        {
            set
            {
                if (value != null)
                {
                    ((ImportViewModel)this.DataContext).UserCredential = value;
                }                
            }
            get
            {
                return ((ImportViewModel)this.DataContext).UserCredential;
            }
        }
    }
  
    /// <summary>
    /// Matching is exact and case-sensitive: "success" or "SUCCESS" falls to the else branch and
    /// shows icon-clock.png.
    /// </summary>
    class HistoryStatusConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        { 
            // The cast throws InvalidCastException if the bound value is neither a string nor
            // null.
            string statut = (string)value;
            string img = "";

            if (statut != null) 
            { 
                if (statut.Equals("Success")) 
                { 
                    img = "icon-clock.png"; 
                } 
                else if (statut.Equals("Warning")) 
                { 
                    img = "icon-clock-red.png"; 
                } 
                else if (statut.Equals("Error")) 
                { 
                    img = "icon-clock-red.png"; 
                } 
                else 
                { 
                    img = "icon-clock.png"; 
                } 
            } 
            else 
            { 
                img = "icon-clock.png"; 
            }

            return new BitmapImage(new Uri("pack://application:,,,/Resources/" + img));
        }

        /// <summary>
        /// Converting back is unsupported, so these converters suit only one-way bindings.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Uses the same mapping as HistoryStatusConverter but with company icons; "Success" and
    /// unknown values both show icon-company.png.
    /// </summary>
    class CompanyStatusConverter : IValueConverter
    { 
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string statut = (string)value;
            string img = "";
            if (statut != null)
            {
                if (statut.Equals("Success"))
                {
                    img = "icon-company.png";
                }
                else if (statut.Equals("Warning"))
                {
                    img = "icon-company-red.png";
                }
                else if (statut.Equals("Error"))
                {
                    img = "icon-company-red.png";
                }
                else
                {
                    img = "icon-company.png";
                }
            }
            else
            {
                img = "icon-company.png";
            }

            return new BitmapImage(new Uri("pack://application:,,,/Resources/" + img));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Differs from CompanyStatusConverter only for "Success", which shows icon-company-green.png,
    /// so a successful file looks different from an unknown status.
    /// </summary>
    class FileStatusConverter : IValueConverter
    { 
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string statut = (string)value;
            string img = "";
            if (statut != null) 
            { 
                if (statut.Equals("Success")) 
                { 
                    img = "icon-company-green.png"; 
                } 
                else if (statut.Equals("Warning")) 
                { 
                    img = "icon-company-red.png"; 
                } 
                else if (statut.Equals("Error")) 
                { 
                    img = "icon-company-red.png"; 
                } 
                else 
                { 
                    img = "icon-company.png"; 
                } 
            } 
            else 
            { 
                img = "icon-company.png"; 
            }

            return new BitmapImage(new Uri("pack://application:,,,/Resources/" + img));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    } 
}
