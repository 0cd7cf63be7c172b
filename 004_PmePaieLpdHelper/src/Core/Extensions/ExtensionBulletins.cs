/*
 * Copies the bulletins model into plain classes and serializes them to JSON with
 * JavaScriptSerializer. The text becomes the COMPAGNON.json manifest that BulletinsHelper writes
 * before zipping. Property names in these classes become the JSON keys exactly as written.
 */
using PmePaieLpdHelper.ComModels.Bulletins;
using PmePaieLpdHelper.Models.Bulletins;
using static System.Net.Mime.MediaTypeNames;
using System.IO.Compression;
using System.Net.Http;
using System.Security.Policy;
using System.Web.Script.Serialization;
using PmePaieLpdHelper.Models.ControleSalarie;
using PmePaieLpdHelper.Models.Activate;
using PmePaieLpdHelper.Models.Salarie;
using PmePaieLpdHelper.Core.ControleSalarie;
using PmePaieLpdHelper.ComModels.Salarie;
using PmePaieLpdHelper.Models.Token.Api;

namespace PmePaieLpdHelper.Core.Extensions
{
    /// <summary>
    /// One company entry in the manifest, identified by siret, with its documents.
    /// </summary>
    public class SerializeBulletinsCompanies {
        public string siret { get; set; }
        public SerializeBulletinsDocuments[] documents { get; set; }
    }

    /// <summary>
    /// One document entry, tying a file name to the employee it belongs to.
    /// </summary>
    public class SerializeBulletinsDocuments {
        public string fileName { get; set; }
        public string typeDocument { get; set; }
        public string refNumber { get; set; }
        public string lastName { get; set; }
        public string firstName { get; set; }
    }
    

    /// <summary>
    /// Root of the manifest: the batch name, period, timestamp and companies.
    /// </summary>
    public class SerializeBulletin {
        public string nameGroup { get; set; }
        public string period { get; set; }
        public string dateDocument { get; set; }
        public SerializeBulletinsCompanies[] companies { get; set; }
        
        /// <summary>
        /// Arrays are sized to the input lengths, so a null companies or documents array throws
        /// here. For example, two companies with three and zero documents give document arrays of
        /// lengths 3 and 0, and the empty one serializes as an empty list, not null.
        /// </summary>
        public SerializeBulletin(string anameGroup,string aperiod, string adateDociment, IBulletinsCompanies[] aBulletinsCompanies)
        {
            nameGroup = anameGroup;
            period = aperiod;
            dateDocument = adateDociment;

            companies = new SerializeBulletinsCompanies[aBulletinsCompanies.Length];
            for (int i=0; i< aBulletinsCompanies.Length; i++) {
                
                companies[i] = new SerializeBulletinsCompanies();
                companies[i].siret = aBulletinsCompanies[i].siret;
                companies[i].documents = new SerializeBulletinsDocuments[aBulletinsCompanies[i].documents.Length];
                for (int j = 0; j < aBulletinsCompanies[i].documents.Length; j++)
                {
                    
                    companies[i].documents[j] = new SerializeBulletinsDocuments();
                    companies[i].documents[j].lastName = aBulletinsCompanies[i].documents[j].lastName;
                    companies[i].documents[j].refNumber = aBulletinsCompanies[i].documents[j].refNumber;
                    companies[i].documents[j].typeDocument = aBulletinsCompanies[i].documents[j].typeDocument;
                    companies[i].documents[j].fileName = aBulletinsCompanies[i].documents[j].fileName;
                    companies[i].documents[j].firstName = aBulletinsCompanies[i].documents[j].firstName;
                }
            }
        }
    }

    //Appel de l'API pour recupérer le .zip des bulletins
    public static class ExtensionBulletins {

        /// <summary>
        /// Serializes the copy, not the interface instance, so only the fields copied above reach
        /// the JSON.
        /// </summary>
        public static string GetStringFile(IBulletins bulletins) {
            JavaScriptSerializer serialize = new JavaScriptSerializer();            
            var serializeBulletin = new SerializeBulletin(bulletins.nameGroup, bulletins.period, bulletins.dateDocument, bulletins.companies);

            return serialize.Serialize(serializeBulletin);
        }

        public static BulletinsBody EnvoiBulletins(this IBulletins bulletins ) {
            return new BulletinsBody("","");
        }
    }
}
