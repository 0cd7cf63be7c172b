using System.Xml.Serialization;

namespace ConnectImport.Model
{
    /// <summary>
    /// One spreadsheet format, element "FormatGa". Its code goes into FileToImport.FormatGA.
    /// </summary>
    [XmlType(TypeName = "FormatGa")]
    public class FormatGa
    {
        [XmlAttribute(AttributeName = "Code")]
        public string CodeFormatGa { get; set; }
    }
}
