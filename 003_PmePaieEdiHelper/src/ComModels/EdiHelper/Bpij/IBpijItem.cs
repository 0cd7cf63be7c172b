/*
 * Read-only COM contract for one item: a publication DateTime and a fileToken string, named like
 * the FileToken parameter of IBpijHelper.DownloadFile.
 */
using System;
using System.Runtime.InteropServices;

namespace PmePaieEdiHelper.ComModels.EdiHelper.Bpij
{
    [ComVisible(true)]
    [Guid("2A1F4658-98B2-436C-858A-60E869DEE2AD")]
    public interface IBpijItem
    {
        DateTime publication { get; }

        string fileToken { get; }
    }
}
