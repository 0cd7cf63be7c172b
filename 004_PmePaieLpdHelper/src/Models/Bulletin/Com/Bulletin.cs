/*
 * Builds the COM-facing payslip tree: a Bulletin holds companies keyed by SIRET, and each company
 * holds its documents. AddDocument files a document under its company and creates the company on
 * first use. The array properties hand out copies of the lists.
 */
using PmePaieLpdHelper.ComModels.Bulletins;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace PmePaieLpdHelper.Models.Bulletin.Com
{
    [Serializable]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class Bulletin : IBulletins
    {
        public string nameGroup { get; set; }
        public string period { get; set; }
        public string dateDocument { get; set; }
        /// <summary>
        /// ToArray copies the list on each read, so changing the returned array does not change
        /// Listcompanies.
        /// </summary>
        public IBulletinsCompanies [] companies { get { return Listcompanies.ToArray(); } }
        public List<IBulletinsCompanies> Listcompanies { get; set; }


        public Bulletin()
        {
            Listcompanies = new List<IBulletinsCompanies>();
        }


        /// <summary>
        /// Appends without checking the SIRET, so two entries may share one; AddDocument then
        /// always uses the first, since List.Find returns the first match.
        /// </summary>
        public void AddCompagnie(IBulletinsCompanies aCompagnie)
        {
            Listcompanies.Add(aCompagnie);
        }

        public void AddDocument(string Siret, IBulletinsDocument aDocument)
        {
            // Example: AddDocument("A", d1) then AddDocument("A", d2) yields one company "A"
            // holding d1 and d2; matching uses string equality, so case and spaces count.
            IBulletinsCompanies compagnie = Listcompanies.Find(x => x.siret == Siret);

            if (compagnie == null)
            {
                compagnie = new BulletinsCompanie();
                compagnie.siret = Siret;
                compagnie.AddDocuments(aDocument);
                Listcompanies.Add(compagnie);
            }
            else
            {
                compagnie.AddDocuments(aDocument);
            }
        }

    }

    [Serializable]
    public class BulletinsCompanie : IBulletinsCompanies
    {
        public string siret { get; set; }
        public IBulletinsDocument[] documents { get => Listdocuments.ToArray(); }
        public List<IBulletinsDocument> Listdocuments { get; set; }

        public BulletinsCompanie()
        {
            Listdocuments = new List<IBulletinsDocument>();
        }
       
        public void AddDocuments(IBulletinsDocument aDocument)
        {
            Listdocuments.Add(aDocument);
        }

    }

    [Serializable]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class BulletinsDocument : IBulletinsDocument
    {
        public string fileName { get; set; }
        public string typeDocument { get; set; }
        public string type { get; set; }
        public string refNumber { get ; set ; }
        public string lastName { get; set ; }
        public string firstName { get ; set ; }
    }

}
