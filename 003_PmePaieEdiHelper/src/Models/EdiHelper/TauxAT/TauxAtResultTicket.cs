/*
 * One result ticket of a tauxat query, holding send id, publication date, regime, fraction,
 * result, compression, file name and file content. All values are strings except the two enums, so
 * the publication date stays text and is not parsed here. Setters serve deserialization, and the
 * interface exposes each value read-only.
 */
using PmePaieEdiHelper.ComModels.EdiHelper.TauxAT;

namespace PmePaieEdiHelper.Models.EdiHelper.TauxAT {
    class TauxAtResultTicket : ITauxAtResultTicket {
        public string IdEnvoi { get; set; }

        public string DatePublication { get; set; }

        public string Regime { get; set; }

        public string Fraction { get; set; }

        public CrmResultatTauxAT Resultat { get; set; }

        public CrmCompressionTauxAT Compression { get; set; }

        public string FileName { get; set; }

        public string FileContent { get; set; }

        string ITauxAtResultTicket.IdEnvoi => IdEnvoi;

        string ITauxAtResultTicket.DatePublication => DatePublication;

        string ITauxAtResultTicket.Regime => Regime;

        string ITauxAtResultTicket.Fraction => Fraction;

        CrmResultatTauxAT ITauxAtResultTicket.Resultat => Resultat;

        CrmCompressionTauxAT ITauxAtResultTicket.Compression => Compression;

        string ITauxAtResultTicket.FileName => FileName;

        string ITauxAtResultTicket.FileContent => FileContent;
    }
}
