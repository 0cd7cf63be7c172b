/*
 * Builds the COM-facing employee tree: SalarieSociete groups employee items by company SIRET and
 * creates a SalariesCompanies the first time a SIRET is seen. The lists are private and created in
 * the constructors, so the array properties never return null, and each read returns a fresh copy.
 */
using PmePaieLpdHelper.ComModels.Salarie;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace PmePaieLpdHelper.Models.Salarie.Com
{
    [Serializable]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class SalarieSociete : ISalarieSociete
    {
        public ISalariecompagnies[] companies { get => _companies.ToArray(); }
        List<ISalariecompagnies> _companies;

        public SalarieSociete()
        {
            _companies = new List<ISalariecompagnies>();
        }
        /// <summary>
        /// Adds without a SIRET check; duplicates are allowed, and AddItem then files items under
        /// the first match.
        /// </summary>
        public void AddCompagnie(ISalariecompagnies aCompagnie)
        {
            _companies.Add(aCompagnie);
        }

        public void AddItem(string Siret, ISalarieItem aItem)
        {
            // Example: AddItem("X", a), AddItem("Y", b), AddItem("X", c) gives two companies, X
            // with a and c, and Y with b.
            ISalariecompagnies compagnie = _companies.Find(x => x.siret == Siret);

            if (compagnie == null)
            {
                var aSocieteEmployees = new SalariesCompanies();
                aSocieteEmployees.siret = Siret;
                aSocieteEmployees.AddSalarie(aItem);

                _companies.Add(aSocieteEmployees);
            }
            else
            {
                compagnie.AddSalarie(aItem);
            }
        }


    }

    [Serializable]
    public class SalariesCompanies : ISalariecompagnies
    {
        public string siret { get; set; }
        public ISalarieItem[] salarieItems { get => _salarieItems.ToArray(); }

        List<ISalarieItem> _salarieItems;

        public SalariesCompanies()
        {
            this._salarieItems = new List<ISalarieItem>();
        }

        public void AddSalarie(ISalarieItem aSalarie)
        {
            this._salarieItems.Add(aSalarie);
        }
    }
}
