/*
 * One page of a bpij answer: the declarant, the current page number and the page count, exposed
 * read-only through the interface.
 */
using PmePaieEdiHelper.ComModels.EdiHelper.Bpij;

namespace PmePaieEdiHelper.Models.EdiHelper.Bpij
{
    class BpijResponse : IBpijResponse
    {
        public BpijDeclarant declarant { get; set; }

        public int currentPage { get; set; }

        public int countPage { get; set; }


        IBpijDeclarant IBpijResponse.declarant => declarant;

        int IBpijResponse.currentPage => currentPage;

        int IBpijResponse.countPage => countPage;
    }
}
