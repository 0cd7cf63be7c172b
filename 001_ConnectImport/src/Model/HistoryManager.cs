using ConnectImport.Core;
using System.IO;
using System.Xml.Serialization;

namespace ConnectImport.Model
{
    /// <summary>
    /// The histories are kept by the native library.
    /// </summary>
    public class HistoryManager
    {
        public Histories ImportHistories { get; private set; }

        public void GetAllHistory()
        {
            XmlSerializer serializer = new XmlSerializer(typeof(Histories));
            Histories previous = ImportHistories;
            ImportHistories = (Histories)serializer.Deserialize(new StringReader(ConnectImportDll.GetAllHistoriques()));
            // A reload keeps the dates the view still shows.
            ImportHistories.StartDate = previous?.StartDate;
            ImportHistories.EndDate = previous?.EndDate;
        }

        public void DeleteHistory(string code)
        {
            ConnectImportDll.DeleteHistory(code);
        }
    }
}
