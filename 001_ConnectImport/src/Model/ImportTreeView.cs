/*
 * Holds the companies of an import tree. They are built from XML returned by the native scan and
 * written back as XML for the native import calls.
 */
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace ConnectImport.Model
{
    public class ImportTreeView : GenericTreeViewObject
    { 
        public Companies children;
        // Built once: a serializer made with a root attribute is not cached by the framework.
        static readonly XmlSerializer serializer = new XmlSerializer(typeof(ObservableCollection<Company>), new XmlRootAttribute("Companies"));

        public override string ToString()
        {

            // The same ISO-8859-1 encoding writes the XML declaration and the bytes and then
            // decodes them, so the returned string matches its declared encoding.
            Encoding iso = System.Text.Encoding.GetEncoding("ISO-8859-1");
            XmlWriterSettings settings = new XmlWriterSettings { Encoding = iso };

            using (MemoryStream memoryStream = new MemoryStream())
            {
                using (XmlWriter xmlWriter = XmlWriter.Create(memoryStream, settings))
                {
                    serializer.Serialize(xmlWriter, Children);
                    return iso.GetString(memoryStream.ToArray());
                }
            }
        }
        /// <summary>
        /// The text must deserialize as Companies; malformed XML makes Deserialize throw
        /// InvalidOperationException.
        /// </summary>
        public ImportTreeView(string importTreeXml)
        {
            StringReader sr = new StringReader(importTreeXml);
            XmlSerializer serializer = new XmlSerializer(typeof(Companies));
            children = (Companies)serializer.Deserialize(sr);
        }

        public ObservableCollection<Company> Children
        {
            get
            {
                return children.Children;
            }
            set
            {
            }
        }
    }
}
