/*
 * A Preference collection with the XML root Preferences, so PreferencesManager can deserialize the
 * DLL's list directly.
 */
using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace ConnectImport.Model
{
    [XmlRoot("Preferences")]
    public class ListPreferences : ObservableCollection<Preference>
    {
        public ListPreferences() { }
    }
}
