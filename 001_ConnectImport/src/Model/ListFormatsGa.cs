using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace ConnectImport.Model
{
    /// <summary>
    /// Root element is "FormatsGa", with one "FormatGa" element per item.
    /// </summary>
    [XmlRoot("FormatsGa")]
    public class ListFormatsGa : ObservableCollection<FormatGa>
    {
        public ListFormatsGa() { }
    }
}
