using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Xml;

namespace PmePaieEdiHelper.Core.Helpers
{
    static class XmlDocumentExtensions
    {
        /// <summary>
        /// The document's root carries, in base64, a zip whose first entry is the XML to read in
        /// the given encoding.
        /// </summary>
        public static XmlDocument UnZipXmlDocument(this XmlDocument document, Encoding encoding)
        {
            using (var zip = new ZipArchive(new MemoryStream(Convert.FromBase64String(document.DocumentElement.InnerText))))
            using (var reader = new StreamReader(zip.Entries[0].Open(), encoding))
            {
                var unzipped = new XmlDocument();
                unzipped.LoadXml(reader.ReadToEnd());
                return unzipped;
            }
        }
    }
}
