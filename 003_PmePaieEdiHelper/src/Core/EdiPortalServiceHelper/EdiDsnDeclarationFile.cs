using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace PmePaieEdiHelper.Core.EdiPortalServiceHelper
{
    /// <summary>
    /// A report code with the statuses under which it is kept.
    /// </summary>
    public class BilanFilter
    {
        public string CodeBilan { get; set; }
        public List<string> Status { get; set; }
    }

    public class EdiDsnDeclarationFile
    {
        /// <summary>
        /// The StatusDetail nodes whose CodeBilan and Status match one of the filters. anomalies
        /// only names what is sought (anomaly reports or assessments): the filters tell them apart.
        /// </summary>
        public List<XmlNode> ExtractBilan(bool anomalies, List<BilanFilter> filters, XmlDocument statusDetails)
        {
            return statusDetails.SelectNodes("//StatusDetail").Cast<XmlNode>()
                .Where(node => filters.Any(f => f.CodeBilan == node["CodeBilan"]?.InnerText && f.Status.Contains(node["Status"]?.InnerText)))
                .ToList();
        }
    }
}
