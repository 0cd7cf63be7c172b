/*
 * Read-only COM contract for one result ticket: the strings IdEnvoi, DatePublication, Regime and
 * Fraction, a Resultat and a Compression enum, and the file as FileName and FileContent strings.
 */
using System;
using System.Runtime.InteropServices;

namespace PmePaieEdiHelper.ComModels.EdiHelper.TauxAT
{
    [ComVisible(true)]
    [Guid("0548A901-AADC-4D47-8927-66AB2463AE8A")]
    public interface ITauxAtResultTicket 
    {
        string IdEnvoi { get; }
        /// <summary>
        /// Unlike IBpijItem.publication, this date is a string, not a DateTime.
        /// </summary>
        string DatePublication { get; }
        string Regime { get; }
        string Fraction { get; }
        CrmResultatTauxAT Resultat { get; }
        CrmCompressionTauxAT Compression { get; }
        string FileName { get; }
        string FileContent { get; }
    }
}
