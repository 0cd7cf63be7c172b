/*
 * Plain record of one saved bilan: its XML text plus the Siren, Nic and DateCalcul values read
 * from it.
 */
using PmePaieEdiHelper.ComModels.EdiPortalServicesHelper;

namespace PmePaieEdiHelper.Models.EdiPortalServices
{
    class ExtractedBilan : IExtractedBilan
    {
        public string Siren { get; set; }
        public string Nic { get; set; }
        public string DateCalcul { get; set; }
        public string Bilan { get; set; }
    }
}
