/*
 * Polls the status of an employee check request and copies the reply into a result tree of
 * companies, employees and anomalies. MakeControleSalarie reads the pending request_id from the
 * manager, gets the status with the api key header and maps every level field by field. Any
 * exception, a parse failure included, is logged and the result is null.
 */
using PmePaieApiClient.Client.COMModels;
using PmePaieApiClient.Core.CustomException;
using PmePaieApiClient.Log;
using PmePaieLpdHelper;
using PmePaieLpdHelper.ComModels.ControleSalarie;
using PmePaieLpdHelper.Core;
using PmePaieLpdHelper.Core.ControleSalarie;
using PmePaieLpdHelper.Core.Extensions;
using PmePaieLpdHelper.Models.ControleSalarie;
using PmePaieLpdHelper.Models.ControleSalarie.Com;
using System;
using System.Net.Http;

namespace PmePaieLpdHelper.Core.ControleSalarie
{
    class ControleSalarieHelper : PmePaieApiClient.ApiClient.ApiHelper, IControleSalarieHelper {
        /// <summary>
        /// Throws InvalidCastException if the manager is not an LpdHelperManager.
        /// </summary>
        private LpdHelperManager _LpdHelperManager => (LpdHelperManager)_apiHelperManager;

        string IControleSalarieHelper.LastErrorMessage {
            get {
                return this.LastErrorMessage;
            }
        }

        int IControleSalarieHelper.LastHttpErrorCode {
            get {
                return this.LastHttpErrorCode;
            }
        }

        public IControleSalarieSocieteResponse MakeControleSalarie() {

            this.LastErrorMessage = "";
            this.LastHttpErrorCode = 0;
            try {
                //appel gravite
                HttpClient client = _httpClientFactory.CreateClient("ControleSalarieHelper");
                var apiHeader = new LpdHeader.ApiLpdHeader(_LpdHelperManager.ApiKey);
                // With request_id "R", the path becomes "/interco/annuaire-salaries/R/status".
                // Unlike the activation path, it has a leading slash. If the body does not parse,
                // response is default and the next statement fails into the general catch.
                ControleSalarieResponse response = WebServiceHelper.ConvertWebServiceResult<ControleSalarieResponse>(_LpdHelperManager.ApiClient.Get(client, "/interco/annuaire-salaries/" + _LpdHelperManager.request_id + "/status", apiHeader));

                // The later Add calls rely on the result type providing an empty companies list.
                ControleSalarieSocieteResult result = new ControleSalarieSocieteResult
                {
                    request_id=response.request_id,
                    statut=response.statut
                };//on met dans result les args de response
                //si pas de compagnes on ignore sinon pour chaque compagnie on ajout les resultat avec cet employée 
                if (response.companies != null)             
                {
                    // Index i in the result stays aligned with index i in the reply only because
                    // each company is appended in order, before its employees are read through
                    // result.companies[i].
                    for (int i = 0; i < response.companies.Count; i++)
                    {
                        ControleSalarieCompaniesResult pc = new ControleSalarieCompaniesResult();
                        pc.siret = response.companies[i].siret;
                        pc.success = response.companies[i].success;
                        pc.error = response.companies[i].error;
                        pc.code = response.companies[i].code;

                        result.companies.Add(pc);

                        // Unlike companies, the employees list is not checked for null. A null
                        // list throws, and the whole call returns null instead of a partial
                        // result.
                        for (int j = 0; j < response.companies[i].employees.Count; j++)
                        {
                            ControleSalarieemployeesResult pe = new ControleSalarieemployeesResult();
                            pe.identifier = response.companies[i].employees[j].identifier;
                            result.companies[i].employees.Add(pe);
                            
                            // The anomalies list is likewise unchecked. For example, two employees
                            // with one and zero anomalies give anomaly lists of sizes 1 and 0.
                            for (int k=0; k< response.companies[i].employees[j].anomalies.Count; k++) {
                                ControleSalarieAnomalieResult pa = new ControleSalarieAnomalieResult();
                                pa.champInvalide = response.companies[i].employees[j].anomalies[k].champInvalide;
                                pa.champInvalideDetail = response.companies[i].employees[j].anomalies[k].champInvalideDetail;
                                pa.champManquant = response.companies[i].employees[j].anomalies[k].champManquant;
                                pa.doublon= response.companies[i].employees[j].anomalies[k].doublon;
                                pa.nomChamp= response.companies[i].employees[j].anomalies[k].nomChamp;
                                result.companies[i].employees[j].anomalies.Add(pa);
                            }
                        }
                    }
                }

                // The statut is copied as received, so a caller can see the request is still in
                // progress.
                return result;
               
            } catch (HttpRequestException e) {
                Logger.Error(new ApiClientException(_LpdHelperManager.ApiClient.LastHttpCode, _LpdHelperManager.ApiClient.LastHttpErrorMessage, e));
                return null;
            } catch (AggregateException e) {
                Logger.Error(new ApiClientException(_LpdHelperManager.ApiClient.LastHttpCode, _LpdHelperManager.ApiClient.LastHttpErrorMessage, e.InnerException));
                return null;
            } catch (Exception e) {
                Logger.Error(e);
                return null;
            };
        }

        public ControleSalarieHelper(IHttpClientFactory clientFactory, PmePaieApiClient.Manager.COMModels.IApiHelperManager apiHelperManager) : base( clientFactory, apiHelperManager) { }
    }
}
