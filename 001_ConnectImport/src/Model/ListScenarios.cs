using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace ConnectImport.Model
{
    /// <summary>
    /// Root element is "Scenarios", with one "Scenario" element per item.
    /// </summary>
    [XmlRoot("Scenarios")]
    public class ListScenarios : ObservableCollection<Scenario>
    {
        public ListScenarios() { }
    }
}
