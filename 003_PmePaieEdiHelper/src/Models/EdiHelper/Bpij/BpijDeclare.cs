/*
 * One declare as read from JSON: siret, status, message and its items. The interface gives a
 * read-only view in which the nullable fields may be null.
 */
using PmePaieEdiHelper.ComModels.EdiHelper.Bpij;

namespace PmePaieEdiHelper.Models.EdiHelper.Bpij
{
    class BpijDeclare : IBpijDeclare
    {
        public string? siret { get; set; }

        public BpijDeclareStatus status { get; set; }

        public string? message { get; set; }

        public BpijItem[]? bpijItems { get; set; }

        string? IBpijDeclare.siret => siret;

        BpijDeclareStatus IBpijDeclare.status => status;

        string? IBpijDeclare.message => message;

        IBpijItem[]? IBpijDeclare.bpijItems => bpijItems;
    }
}
