using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace ConnectImport.Model
{
    /// <summary>
    /// Root element is "Companies", with one "Company" element per company.
    /// </summary>
    [XmlRoot("Companies")]
    public class Companies
    {
        private object parent;

        [XmlElement("Company")]
        public ObservableCollection<Company> Children { get; set; } = new ObservableCollection<Company>();

        /// <summary>
        /// Handed on to every company, so their files follow the owner's edit state.
        /// </summary>
        [XmlIgnore]
        public object Parent
        {
            get { return parent; }
            set
            {
                parent = value;
                foreach (Company company in Children)
                    company.Parent = value;
            }
        }
    }
}
