using System.Xml.Serialization;

namespace ConnectImport.Model
{
    /// <summary>
    /// A saved import: its folder, its options (a preset's code, or its own flags under an empty
    /// code) and its tree, kept as the text ImportTreeView.ToString gave.
    /// </summary>
    [XmlRoot("Scenario")]
    [XmlType(TypeName = "Scenario")]
    public class Scenario
    {
        [XmlAttribute(AttributeName = "Code")]
        public string Code { get; set; } = "";

        [XmlAttribute(AttributeName = "Name")]
        public string Nom { get; set; } = "";

        [XmlAttribute(AttributeName = "PathToImport")]
        public string PathToImport { get; set; } = "";

        [XmlElement("Preference")]
        public Preference preference { get; set; } = new Preference();

        [XmlElement("ImportTree")]
        public string ImportTree { get; set; }

        /// <summary>
        /// A new tree on every read, or null when none was saved.
        /// </summary>
        [XmlIgnore]
        public ImportTreeView Children
        {
            get { return string.IsNullOrEmpty(ImportTree) ? null : new ImportTreeView(ImportTree); }
        }

        /// <summary>
        /// As for Preference, only the code-less entry is editable.
        /// </summary>
        [XmlIgnore]
        public bool IsEditable
        {
            get { return Code.Equals(""); }
        }
    }
}
