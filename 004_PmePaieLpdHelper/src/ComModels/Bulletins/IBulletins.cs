/*
 * Three COM interfaces describe a batch of documents grouped by company: IBulletins holds
 * batch-level strings and an array of IBulletinsCompanies, and each company holds its siret and an
 * array of IBulletinsDocument entries. The arrays are get-only properties, so COM callers grow
 * them only through the Add methods before passing the batch to IBulletinsHelper.EnvoiBulletins.
 */
using System.Runtime.InteropServices;

namespace PmePaieLpdHelper.ComModels.Bulletins
{
    [ComVisible(true)]
    [Guid("85AF8E28-8860-4D80-AB7B-F292DAC75F02")]
    public interface IBulletins
    {
        string nameGroup { get; set; }
        string period { get; set; }
        
        string dateDocument { get; set; }
        
        IBulletinsCompanies[] companies { get; }
        void AddCompagnie(IBulletinsCompanies aCompagnie);
        /// <summary>
        /// The document is placed by the company's Siret string, not by an array index, so the
        /// caller's Siret has to identify the company.
        /// </summary>
        void AddDocument(string Siret, IBulletinsDocument aDocument);
                
    }
    
    [ComVisible(true)]
    [Guid("C98B84CA-DDF2-4B65-9E24-FC6BB7F458BC")]
    public interface IBulletinsCompanies
    {
        string siret { get; set; }
        IBulletinsDocument[] documents { get; }
        
        void AddDocuments(IBulletinsDocument aDocument);

    }

    [ComVisible(true)]
    [Guid("86B887F6-54FB-4875-8AD7-42A32ECEF719")]
    public interface IBulletinsDocument
    {
        string fileName { get; set; }
        string typeDocument { get; set; }
        string refNumber { get; set; }
        string lastName { get; set; }
        
        string firstName { get; set; }
    }
}
