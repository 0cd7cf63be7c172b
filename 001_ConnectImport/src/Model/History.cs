using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ConnectImport.Model
{
    /// <summary>
    /// One past import: element "History" with the companies as they came out of it.
    /// </summary>
    [XmlType(TypeName = "History")]
    public class History
    {
        [XmlAttribute(AttributeName = "Code")]
        public string Code { get; set; }

        [XmlAttribute(AttributeName = "Date")]
        public DateTime Date { get; set; }

        [XmlAttribute(AttributeName = "Status")]
        public string Status { get; set; }

        [XmlElement("Company")]
        public List<Company> ListCompany { get; set; } = new List<Company>();

        [XmlIgnore]
        public bool IsSelected { get; set; }

        /// <summary>
        /// Same companies as ListCompany, each told that this history holds it, so none is writable.
        /// </summary>
        [XmlIgnore]
        public List<Company> Children
        {
            get
            {
                foreach (Company company in ListCompany)
                    company.Parent = this;
                return ListCompany;
            }
        }
    }
}
