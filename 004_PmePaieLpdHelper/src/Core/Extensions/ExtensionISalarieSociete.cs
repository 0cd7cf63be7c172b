using PmePaieLpdHelper.ComModels.Salarie;
using PmePaieLpdHelper.Models.Salarie;
using System.Linq;

namespace PmePaieLpdHelper.Core.Extensions  {
    //Appel de l'API pour synchroniser les salarie
    public static class ExtensionISalarieSociete {
        /// <summary>
        /// Builds the directory request body, keeping the order of companies and employees.
        /// </summary>
        public static SalarieCreateBody SynchroniseSalarie(this ISalarieSociete salariesociete)  {
            SalarieCreateBody body = new SalarieCreateBody();



            // If there are no companies, body.companies stays null instead of becoming an empty
            // array.
            for (int i=0; i< salariesociete.companies.Length; i++) {
                SalarieCompanies sc = new SalarieCompanies();

                sc.siret = salariesociete.companies[i].siret;

                // The array grows by one per company. For three companies it is rebuilt at sizes
                // 1, 2 and 3. Because of this, index i always matches the company just added.
                if (i==0) {
                    body.companies = new SalarieCompanies[1];
                    body.companies[i] =sc;
                }
                else {
                    //ToList transformation en liste, Add(Element dans la liste), ToArray transformation en tableau.
                    var l = body.companies.ToList();
                    l.Add(sc);
                    body.companies = l.ToArray();

                }



                // A company with no employee items keeps employees as null.
                for (int j= 0; j < salariesociete.companies[i].salarieItems.Length; j++)  {
                    SalarieItem sa = new SalarieItem();
                    sa.identifier = salariesociete.companies[i].salarieItems[j].identifier;
                    sa.title = salariesociete.companies[i].salarieItems[j].title;
                    sa.firstName = salariesociete.companies[i].salarieItems[j].firstName;
                    sa.lastName = salariesociete.companies[i].salarieItems[j].lastName;
                    sa.address1 = salariesociete.companies[i].salarieItems[j].address1;
                    sa.address2 = salariesociete.companies[i].salarieItems[j].address2;
                    sa.zipcode = salariesociete.companies[i].salarieItems[j].zipcode;
                    sa.city = salariesociete.companies[i].salarieItems[j].city;
                    sa.country = salariesociete.companies[i].salarieItems[j].country;
                    sa.email = salariesociete.companies[i].salarieItems[j].email;
                    sa.phone = salariesociete.companies[i].salarieItems[j].phone;
                    sa.active = salariesociete.companies[i].salarieItems[j].active;
                    sa.sendingMode = salariesociete.companies[i].salarieItems[j].sendingMode;
                    //si c'est le premier entré dans la liste alors on initialise le premier chemin sinon c add sur le premier

                    if (j==0) {
                        // Uses body.companies[i], which is valid only because company i was appended
                        // just above.
                        body.companies[i].employees = new SalarieItem[1];
                        body.companies[i].employees[0]=sa;
                    }
                    else {
                        //ToList transformation en liste, Add(Element dans la liste), ToArray transformation en tableau.
                        var l = body.companies[i].employees.ToList();
                        l.Add(sa);
                        body.companies[i].employees = l.ToArray();

                    }
                }
                
            }



            return body; 
        }
    }
}
