/*
 * Read-only COM contract for one extracted bilan, holding Siren, Nic, DateCalcul and Bilan, all as
 * strings.
 */
using System;
using System.Runtime.InteropServices;

namespace PmePaieEdiHelper.ComModels.EdiPortalServicesHelper
{
    [ComVisible(true)]
    [Guid("A53F4F28-77C4-4BCA-B037-9A1A50C9B749")]
    public interface IExtractedBilan
    {
        String Siren { get; }
        String Nic { get; }
        String DateCalcul { get; }
        String Bilan { get; }
    }
}
