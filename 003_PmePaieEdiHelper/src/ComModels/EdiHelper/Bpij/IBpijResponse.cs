/*
 * Read-only COM contract returned by IBpijHelper.GetListBpij: one declarant plus the currentPage
 * and countPage integers.
 */
using System;
using System.Runtime.InteropServices;

namespace PmePaieEdiHelper.ComModels.EdiHelper.Bpij
{
    [ComVisible(true)]
    [Guid("AE6D6921-6C33-4BFD-A318-936578FD97AE")]
    public interface IBpijResponse
    {
        IBpijDeclarant declarant { get; }
        int currentPage { get; }
        int countPage { get; }
    }
}
