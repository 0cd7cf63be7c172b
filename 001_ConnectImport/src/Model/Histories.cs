using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace ConnectImport.Model
{
    /// <summary>
    /// Root element is "Histories", with one "History" element per import.
    /// </summary>
    [XmlRoot("Histories")]
    public class Histories : GenericTreeViewObject
    {
        [XmlElement("History")]
        public List<History> ListHistory { get; set; } = new List<History>();

        [XmlIgnore]
        public DateTime? StartDate { get; set; }

        [XmlIgnore]
        public DateTime? EndDate { get; set; }

        /// <summary>
        /// The histories whose day lies between StartDate and EndDate, both included. A missing
        /// date leaves that side open.
        /// </summary>
        [XmlIgnore]
        public List<History> Children
        {
            get
            {
                return ListHistory.Where(h => (StartDate == null || h.Date.Date >= StartDate) && (EndDate == null || h.Date.Date <= EndDate)).ToList();
            }
        }
    }
}
