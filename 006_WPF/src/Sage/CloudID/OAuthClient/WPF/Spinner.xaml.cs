using System.Windows;
using System.Windows.Controls;

namespace Sage.CloudID.OAuthClient.WPF
{
    /// <summary>
    /// Interaction logic for Spinner.xaml
    /// </summary>
    public partial class Spinner : UserControl
    {
        /// <summary>
        /// Loads the XAML-defined control; it must stay the first call in the constructor.
        /// </summary>
        public Spinner()
        {
            InitializeComponent();
        }
    }
}
