/*
 * Holds the GA format list taken from FormatsGaManager.FormatsGa and the item picked in FormatsGa.
 * Both are public fields, which WPF bindings cannot target, so the window reads and writes them in
 * code.
 */
using ConnectImport.Model;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace ConnectImport.ViewModel
{
    class FormatsGaViewModel : INotifyPropertyChanged
    {
        public ListFormatsGa formatsGa;
        public FormatGa selectedItem; 

        public event PropertyChangedEventHandler PropertyChanged;
        public void RaisePropertyChange([CallerMemberName] string propertyname = null)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyname));
            }
        }

        public FormatsGaViewModel()
        {              
            formatsGa = FormatsGaManager.FormatsGa;            
        }
    }
}
