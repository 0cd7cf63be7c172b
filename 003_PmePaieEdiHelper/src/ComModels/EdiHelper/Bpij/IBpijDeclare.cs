/*
 * Read-only COM contract for one declare entry: its siret, an OK/KO status, a free message string
 * and its array of IBpijItem entries.
 */
using System;
using System.Runtime.InteropServices;

namespace PmePaieEdiHelper.ComModels.EdiHelper.Bpij
{
    [ComVisible(true)]
    [Guid("64FC755E-762F-4963-BF6A-DF14FFCFE4CE")]
    public interface IBpijDeclare
    {
        string siret { get; }
        BpijDeclareStatus status { get; }
        string message { get; }
        IBpijItem[] bpijItems { get; }
    }
}
