/*
 * Rewrites bilan JSON as it is written. For each assessment document, it either replaces a NEORes
 * raw bilan with the Base64 of its XSLT rendering or forces listed anomaly collections into
 * arrays. DeclarationBilan serializes its StatusDetails XML through it, which produces the paths
 * searched here.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Xml.XPath;
using Saxon;
using Saxon.Api;
using System.IO;
using System.Text;

namespace PmePaieEdiHelper.Models.EdiPortalServices
{
    class BilanConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            // Accepts every type, but ReadJson throws, so the converter can only be used for
            // writing.
            return true;
        }

        public override object ReadJson (JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            throw new NotSupportedException ();
        }

        public override void WriteJson (JsonWriter writer, object value, JsonSerializer serializer)
        {
            JToken token = JToken.FromObject (value);
            if (token.Type != JTokenType.Object) {
                token.WriteTo (writer);
            } else {
                JObject root = (JObject) token;
                // The .. step finds AssesmentDocument entries at any depth below each
                // StatusDetail.
                foreach (var rapport in root.SelectTokens ("Bilans[*].StatusDetails.StatusDetail..AssesmentDocument")) {
                    var NeoResTeste = rapport.SelectToken ("IsNEORes");
                    // Only an IsNEORes value equal to True, ignoring case, takes the XSLT path; a
                    // missing flag falls through to array normalization.
                    if (NeoResTeste != null && String.Equals (NeoResTeste.Value<string> (), "True", StringComparison.CurrentCultureIgnoreCase)) {
                        var dossier = AppDomain.CurrentDomain.BaseDirectory;
                        var neoRes = rapport.SelectToken ("BilanBrut");

                        // The BilanBrut object is turned back into XML text for the transform, and
                        // Json.NET needs it to have a single root property to do so.
                        var xmlXslRapport = JsonConvert.DeserializeXmlNode (((JObject) neoRes).ToString ()).InnerXml;

                        Processor processor = new Processor ();
                        XsltTransformer compiledTransformer;
                        using (var xsl = new StreamReader (dossier + "/NEORES.xsl")) {
                            compiledTransformer = processor.NewXsltCompiler ().Compile (xsl).Load ();
                        }
                        compiledTransformer.SetInputStream (
                            new MemoryStream (
                                Encoding.UTF8.GetBytes (xmlXslRapport), false),
                            new Uri (Directory.GetCurrentDirectory ()));
                        // NEORES.xsl and the transcodification file both come from the
                        // application's base directory. The stylesheet is compiled again for each
                        // matching document, and the file's full path is passed to it as a
                        // parameter.
                        compiledTransformer.SetParameter (new QName ("path_fichier_transcos"), new XdmAtomicValue (dossier + "/transcodification_XSL.xml"));

                        using (var stringWriter = new PmePaieEdiHelper.Models.EdiPortalServices.Utf8StringWriter ()) {
                            Serializer resultSerializer = processor.NewSerializer (stringWriter);
                            resultSerializer.SetOutputProperty(Serializer.INDENT, "yes");

                            compiledTransformer.Run (resultSerializer);
                            // BilanBrut becomes the Base64 of the UTF-8 bytes of the indented
                            // output, and continue skips the array step for this document.
                            neoRes.Replace (
                                new JValue (
                                    Convert.ToBase64String (Encoding.UTF8.GetBytes (stringWriter.ToString ()))));
                            continue;
                        }

                    } 
                    List<string> nameRapport = new List<string> {
                        "gipmds:rapport",
                        "ns2:rapport"
                    };

                    // JSON made from XML holds a single repeated element as an object and several
                    // as an array. Each listed path found under either rapport name is therefore
                    // wrapped in a one-element array when it is not one already. The parent list
                    // comes first so that the later [*] paths walk an array.
                    List<string> elementsToArray = new List<string> (new [] {
                        "declaration.declaration_anomalie",
                        "declaration.declaration_anomalie[*].environnement.salarie",
                        "declaration.declaration_anomalie[*].valeurs.rubrique_associee",
                    });
                    foreach (var rapportName in nameRapport) {
                        foreach (var element in elementsToArray) {
                            foreach (JToken listeAnomalieARecup in rapport.SelectTokens ("BilanBrut" + "." + rapportName + "." + element)) {
                                if (listeAnomalieARecup != null && listeAnomalieARecup.Type != JTokenType.Array) {
                                    listeAnomalieARecup.Replace (new JArray (listeAnomalieARecup));
                                }
                            }
                        }
                    }
                }

                root.WriteTo(writer);
            }
        }
    }

    /// <summary>
    /// StringWriter reports UTF-16 by default; overriding Encoding makes writers that consult it,
    /// such as for an XML declaration, announce UTF-8 instead.
    /// </summary>
    public class Utf8StringWriter : StringWriter {
        public override Encoding Encoding {
            get { return Encoding.UTF8; }
        }
    }
}
