/*
 * Accumulates declaration bilans over one or more status replies. Anomaly bilans selected by code
 * and status are merged into one StatusDetails document and rendered again as display JSON. OK
 * bilans for one code are parsed into records to save. The latest modification stamp is tracked
 * across calls, and repeated AddDeclarationBilan calls add to the same document, list and stamp.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Newtonsoft.Json;
using PmePaieEdiHelper.ComModels.EdiPortalServicesHelper;
using PmePaieEdiHelper.Core.EdiPortalServiceHelper;
using PmePaieEdiHelper.Core.Helpers;

namespace PmePaieEdiHelper.Models.EdiPortalServices {
    public class DeclarationBilan : IDeclarationBilan {
        /// <summary>
        /// Root StatusDetails document that every anomaly node is imported into; it is never
        /// cleared, so display output covers all calls.
        /// </summary>
        private XmlDocument _bilans;
        private string BilanToDisplay { get; set; }
        private DateTime LastModificationDateTime { get; set; }
        private List<IExtractedBilan> BilanToSave = new List<IExtractedBilan> ();

        string IDeclarationBilan.BilanToDisplay => BilanToDisplay;

        /// <summary>
        /// Returns a new array on each read, so callers cannot change the internal list.
        /// </summary>
        IExtractedBilan[] IDeclarationBilan.BilanToSave => BilanToSave.ToArray ();

        DateTime IDeclarationBilan.LastModificationDateTime => LastModificationDateTime;

        public DeclarationBilan () {
            _bilans = new XmlDocument ();
            XmlElement listBilan = _bilans.CreateElement ("StatusDetails");
            _bilans.AppendChild (listBilan);
            LastModificationDateTime = DateTime.MinValue;
        }

        public void AddDeclarationBilan (DeclarationStatusInfo declarationStatus) {
            XmlDocument status = new XmlDocument ();
            // Works on a copy loaded from the OuterXml of the given details rather than on the
            // caller's node.
            status.LoadXml (declarationStatus.StatusDetails.OuterXml);

            EdiDsnDeclarationFile dsnDeclarationFile = new EdiDsnDeclarationFile ();

            // Each filter pairs a code with the statuses to keep: the last three codes keep ANO
            // only, the others keep ANO and KO.
            List<BilanFilter> bilanCodesAnoAndKo = new List<BilanFilter> (new [] {
                new BilanFilter{ CodeBilan = "11", Status = new List<string> { "ANO", "KO" } },
                new BilanFilter{ CodeBilan = "20", Status = new List<string> { "ANO", "KO" } },
                new BilanFilter{ CodeBilan = "61", Status = new List<string> { "ANO", "KO" } },
                new BilanFilter{ CodeBilan = "62", Status = new List<string> { "ANO", "KO" } },
                new BilanFilter{ CodeBilan = "93", Status = new List<string> { "ANO", "KO" } },
                new BilanFilter{ CodeBilan = "116", Status = new List<string> { "ANO", "KO" } },
                new BilanFilter{ CodeBilan = "119", Status = new List<string> { "ANO", "KO" } },
                new BilanFilter{ CodeBilan = "120", Status = new List<string> { "ANO", "KO" } },
                new BilanFilter{ CodeBilan = "121", Status = new List<string> { "ANO" } },
                new BilanFilter{ CodeBilan = "130", Status = new List<string> { "ANO" } },
                new BilanFilter{ CodeBilan = "124", Status = new List<string> { "ANO" } },

            });

            List<BilanFilter> bilanCodeOk = new List<BilanFilter> (new [] {
                new BilanFilter{ CodeBilan = "117", Status = new List<string>{ "OK" } }
            });

            // Each extraction gets its own unzipped document from the same copy, and either result
            // may be null, which the checks below allow.
            var xmlNodesAno = dsnDeclarationFile.ExtractBilan (true, bilanCodesAnoAndKo, status.UnZipXmlDocument (System.Text.Encoding.UTF8));
            var xmlNodesOk = dsnDeclarationFile.ExtractBilan (false, bilanCodeOk, status.UnZipXmlDocument (System.Text.Encoding.UTF8));

            if (xmlNodesAno != null) {
                foreach (var xmlNode in xmlNodesAno) {
                    XmlNode modificationStamp = xmlNode.SelectSingleNode ("ModificationStamp");
                    if (modificationStamp != null) {
                        // DateTime.Parse uses the current culture and throws on text it cannot
                        // read. Because the start value is MinValue, the first stamp always wins,
                        // and only a later one moves it: stamps T1, T3, T2 in that order leave T3.
                        DateTime resultModificationStamp = DateTime.Parse (modificationStamp.InnerText);
                        if (DateTime.Compare (LastModificationDateTime, resultModificationStamp) < 0) {
                            LastModificationDateTime = resultModificationStamp;
                        }
                    }

                    // ImportNode copies the node into this document first, since AppendChild
                    // rejects a node owned by another document.
                    _bilans.DocumentElement.AppendChild (_bilans.ImportNode (xmlNode, true));
                    var bilanJsonConvert = new { Bilans = new XmlDocument[1] { _bilans } };
                    // The whole accumulated document is serialized again after each node, wrapped
                    // as Bilans with one element, so the last pass holds every node. With no
                    // anomaly nodes, the previous text remains, which is null before the first
                    // one.
                    BilanToDisplay = JsonConvert.SerializeObject (bilanJsonConvert, new BilanConverter ());
                }
            }

            if (xmlNodesOk != null) {
                foreach (var xmlNode in xmlNodesOk) {
                    XmlDocument xmlDocument = new XmlDocument ();
                    xmlDocument.LoadXml (xmlNode.OuterXml);
                    // Each OK node must contain a BilanBrut whose inner XML has one root and holds
                    // the SIREN, nic_affectation and date_calcul entries. If any is missing,
                    // SelectSingleNode returns null and the property access throws.
                    var bilanBrut = xmlDocument.SelectSingleNode ("//StatusDetail/AssesmentDocument/BilanBrut");
                    XmlDocument bilanToSave = new XmlDocument ();
                    bilanToSave.LoadXml (bilanBrut.InnerXml);
                    BilanToSave.Add (new ExtractedBilan {
                        Bilan = bilanToSave.OuterXml,
                            Siren = bilanToSave.SelectSingleNode ("//declaration/declaration_identification/SIREN").InnerText,
                            Nic = bilanToSave.SelectSingleNode ("//declaration/declaration_identification/nic_affectation").InnerText,
                            DateCalcul = bilanToSave.SelectSingleNode ("//communication/information_collective /calcul").Attributes["date_calcul"].InnerText
                    });
                }
            }
        }
    }
}
