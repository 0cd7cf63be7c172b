using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Security;
using System.Windows.Input;
using System.Xml.Serialization;
using ConnectImport.Tools;
using ConnectImport.View;
using ConnectImport.ViewModel;

namespace ConnectImport.Model
{
    /// <summary>
    /// Written as element "Company", holding its files. The password is never written.
    /// </summary>
    [XmlRoot(ElementName = "Company")]
    [XmlType(TypeName = "Company")]
    public class Company : INotifyPropertyChanged
    {
        [XmlAttribute(AttributeName = "Name")]
        public string Name { get; set; }

        /// <summary>
        /// The company's name on the hosted platform, which names its folder.
        /// </summary>
        [XmlAttribute(AttributeName = "DisplayNameSpc")]
        public string DisplayNameSpc { get; set; }

        [XmlAttribute(AttributeName = "Status")]
        public string Status { get; set; }

        [XmlAttribute(AttributeName = "Selected")]
        public bool Selected { get; set; }

        [XmlElement("File")]
        public ObservableCollection<FileToImport> ListFileToImport { get; set; } = new ObservableCollection<FileToImport>();

        [XmlIgnore]
        public SecureString Password { get; set; } = new SecureString();

        /// <summary>
        /// The History or the ImportViewModel that holds this company, if any.
        /// </summary>
        [XmlIgnore]
        public object Parent { get; set; }

        /// <summary>
        /// Same files as ListFileToImport, each told that this company owns it.
        /// </summary>
        [XmlIgnore]
        public ObservableCollection<FileToImport> Children
        {
            get
            {
                foreach (FileToImport file in ListFileToImport)
                    file.CompanyOwner = this;
                return ListFileToImport;
            }
        }

        [XmlIgnore]
        public bool IsSelected
        {
            get { return Selected; }
            set
            {
                Selected = value;
                RaisePropertyChange();
            }
        }

        /// <summary>
        /// Same rule as FileToImport.IsWrittable.
        /// </summary>
        [XmlIgnore]
        public bool IsWrittable
        {
            get { return !(Parent is History) && (!(Parent is ImportViewModel) || ((ImportViewModel)Parent).IsScenarioEditable); }
        }

        /// <summary>
        /// The companies of a history stay folded.
        /// </summary>
        [XmlIgnore]
        public bool IsAutoExpand
        {
            get { return !(Parent is History); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void RaisePropertyChange([CallerMemberName] string propertyname = null)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyname));
            }
        }

        private ICommand setPassword_Execute;
        public ICommand SetPassword_Execute
        {
            get
            {
                // Only a true dialog result changes the password that Import sends for this company.
                return setPassword_Execute ?? (
                    setPassword_Execute = new RelayCommand<Object>
                    (obj =>
                    {
                        InputPasswordBox ipb = new InputPasswordBox("Mot de passe de la société", Name, Password);
                        if (ipb.ShowDialog() == true)
                        {
                            Password = ipb.EncryptedPassword;
                        }
                    })
                    );
            }
        }
    }
}
