/*
 * Read-only COM contract returned by GetDeclarationStatusesInfo: a BilanToDisplay string, a
 * LastModificationDateTime and an IExtractedBilan array named BilanToSave.
 */
using System;
using System.Runtime.InteropServices;

namespace PmePaieEdiHelper.ComModels.EdiPortalServicesHelper
{
    [ComVisible(true)]
    [Guid("1EAEDCD8-147C-455A-AE06-743FEDDD9811")]
    public interface IDeclarationBilan
    {
        String BilanToDisplay { get; }
        DateTime LastModificationDateTime { get; }

        IExtractedBilan[] BilanToSave { get; }
    }
}
