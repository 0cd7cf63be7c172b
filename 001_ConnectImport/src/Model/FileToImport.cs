/*
 * One file node of the import tree, read from and written to XML as a File element and bound to
 * the WPF tree view. Spreadsheets (.xls and .xlsx) need a FormatGA value before they can stay
 * selected, and FormatGA is chosen through a dialog command. Changes reach bindings through
 * PropertyChanged, and selection changes also notify the owning Company. Whether the file can be
 * edited is decided by the type of the company's parent.
 */
using System;
using System.IO;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;
using ConnectImport.View;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using System.Windows;
using ConnectImport.ViewModel;
using ConnectImport.Tools;

namespace ConnectImport.Model
{
    [XmlRoot(ElementName = "File")]
    [XmlType(TypeName = "File")]
    public class FileToImport : INotifyPropertyChanged
    {
        [XmlAttribute(AttributeName = "Name")]
        public string Name { get; set; }

        [XmlAttribute(AttributeName = "Status")]
        public string Status { get; set; }

        [XmlAttribute(AttributeName = "Selected")]
        public bool Selected { get; set; }

        private string formatGA;
        [XmlAttribute(AttributeName = "FormatGA")]
        public string FormatGA
        {
            get { return formatGA; }
            set
            {
                // IsSelected reads FormatGA, so both bindings are told.
                formatGA = value;
                RaisePropertyChange();
                RaisePropertyChange("IsSelected");
            }
        }

        [XmlIgnore]
        public Company CompanyOwner { get; set; }
        [XmlIgnore]
        public string Nom => Path.GetFileName(Name);
        [XmlIgnore]
        public bool IsSelected
        {
            get
            {
                // For a spreadsheet, an empty FormatGA clears Selected on read, so such a file
                // cannot stay selected without a format.
                if(IsListFormatGAVisible == Visibility.Visible && FormatGA.Equals(""))
                    Selected = false;
                return Selected;
            }
            set
            {
                // Notifies only on a real change, and the owning company is told first so its own
                // selection binding refreshes. CompanyOwner must be set before this setter runs.
                if (value != Selected)
                {
                    Selected = value;
                    CompanyOwner.RaisePropertyChange("IsSelected");
                    RaisePropertyChange();
                }
            }
        }
        /// <summary>
        /// Each Message element becomes one Error; Children exposes the same list under XmlIgnore
        /// so it is not written twice.
        /// </summary>
        [XmlElement("Message")]
        public ObservableCollection<Error> ListError;

        [XmlIgnore]
        public ObservableCollection<Error> Children
        {
            get
            {
                return ListError;
            }
            set
            {
                ListError = value;
            }
        }

        [XmlIgnore]
        public bool IsWrittable
        {
            get
            {
                // Parent types are compared exactly, so a subclass of History or ImportViewModel
                // falls through to true, as does a file with no owner.
                if (CompanyOwner != null && CompanyOwner.Parent != null)
                {
                    if (typeof(History) == CompanyOwner.Parent.GetType())
                    {
                        return false;
                    }else if (typeof(ImportViewModel) == CompanyOwner.Parent.GetType())
                    {
                        return ((ImportViewModel)CompanyOwner.Parent).IsScenarioEditable;
                    }
                    
                }
                return true;
            }
        }
        [XmlIgnore]
        public bool IsAutoExpand
        {
            get
            {
                return CompanyOwner.IsAutoExpand;
            }
        }

        [XmlIgnore]
        public Visibility IsListFormatGAVisible
        {
            get
            {
                // The extension check ignores case: "a.XLSX" gives ".xlsx" and Visible, while
                // "a.csv" gives Collapsed.
                if (Path.GetExtension(Name).ToLower().Equals(".xls") || Path.GetExtension(Name).ToLower().Equals(".xlsx"))
                    return Visibility.Visible;
                else
                    return Visibility.Collapsed;
            }
        }

        [XmlIgnore]
        public ListFormatsGa FormatsGa => FormatsGaManager.FormatsGa;


        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling member, so a bare call from the FormatGA setter
        /// raises "FormatGA".
        /// </summary>
        public void RaisePropertyChange([CallerMemberName] string propertyname = null)
        {  
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyname));
            }
        }

        private ICommand setCodeFormatGa_Execute;
        public ICommand SetCodeFormatGa_Execute
        {
            get
            {
                // Built on first read and reused afterwards, so bindings see a single command
                // instance.
                return setCodeFormatGa_Execute ??(
                    setCodeFormatGa_Execute = new RelayCommand<Object>
                    (obj =>
                    {
                        FormatsGa f = new FormatsGa();
                        if(f.ShowDialog() == true)
                        {
                            // Only a true dialog result changes FormatGA. Cancel or close leaves
                            // it unchanged.
                            FormatGA = f.Response;
                        }
                    })
                    );
            }
        }
    }
    public class Error
    {
        /// <summary>
        /// XmlText writes the message as the element's text; ErrorMessage is an unserialized alias
        /// of the same value.
        /// </summary>
        [XmlText]
        public string errorMessage { get; set; }
        [XmlIgnore]
        public string ErrorMessage
        {
            get
            {
                return errorMessage;
            }
            set
            {
                errorMessage = value;
            }
        }
    }
}
