/*
 * Sends a declaration to an EDI front service in three HTTP steps, and checks whether a customer
 * may send a given flow type. Post resolves the customer code, connects through the manager's
 * OAuth helper when the manager is not online, asks the service for a declaration path, uploads
 * the flux content to that path as an Azure blob, then posts the metadata JSON and returns the
 * send id. Each request uses the manager's proxy and base URL and carries the bearer token, the
 * flow type header and, when one is given, the customer header. Most failures are caught rather
 * than thrown: a step returns an empty or null result plus an exception and a French user message,
 * which the overloads without out parameters copy into the manager's LastException and
 * LastErrorMessage. The Online variants force the manager's OnLine flag to true for one call,
 * which skips the connect step.
 */
namespace Sage.EdiPostFront
{
    using Newtonsoft.Json;
    using Sage.CloudID.OAuthClient.Exceptions;
    using Sage.Edi.Declarations.Data.Common;
    using Sage.Edi.Declarations.Data.Interface;
    using System;
    using System.IO;
    using System.Net;
    using System.Text;
    using System.Threading.Tasks;
    using Azure.Storage.Blobs;

    public class PostAzureHelper
    {
        /*situation = Url inaccessible
         * the selected environment URL is not available or bad*/
        const string ErrorMessageAskingUrl = "Erreur de communication : veuillez vérifier votre accès à l’url \r\n {0}.";

        /*situation : url d'upload sur les storage account (private ou public) inaccessible*/
        const string ErrorMessageUploading = "Erreur lors du dépôt de la déclaration sur notre site. L'url {0} \r\n est peut-être indisponible, veuillez réessayez plus tard.";

        /*situation : post des données impossible*/
        const string ErrorMessageSending = "Erreur de transmission : veuillez vérifier votre accès à l’url \r\n {0}.";

        /*situation : on a récupéré un code client vide*/
        const string ErrorMessageCustomerCodeMissing = "Suivi des envois impossible : code client non renseigné dans votre application Sage";
        /*message d'erreur quand on fait le verify authorization */
        const string ErrorMessageNotAuthenticated = "Vous n'êtes pas authentifié. Votre déclaration n'a pas pu être postée.";
        /// <summary>
        /// {0} receives the TypeFlux name, as IsAuthorized formats it.
        /// </summary>
        const string ErrorMessageNotAuthorized = "Service {0} : vous n'êtes pas authentifié. Demande d'autorisation rejetée.";

        /*message d'erreur quand le serveur des auth0 et cloudid n'est pas disponible. */
        private const string ErrorMessageServerUnavailable = "Service actuellement indisponible : merci de vous connecter ultérieurement. Veuillez nous excuser pour la gêne occasionnée.";

        /// <summary>
        /// Generic message used when a step throws something it does not catch itself.
        /// </summary>
        private const string ErrorMessageCantPost = "Impossible de poster la déclaration";
        private const string ErrorMessageCantAuthorize = "Impossible d'obtenir l'autorisation";

        private readonly EdiPostFrontManager _manager;

        /// <summary>
        /// Read through the manager on each access, so the next request picks up a change of the
        /// manager's Environment without rebuilding this helper.
        /// </summary>
        private Configs.Model.EnvironmentConfigs _environnementConfigs { get { return _manager.Environment; } }

        /// <summary>
        /// Base URL of every request here; paths such as /api/... and /odata/... are appended
        /// directly after it.
        /// </summary>
        private string UrlPost { get { return _environnementConfigs.UrlEdiFront; } }
        public PostAzureHelper(EdiPostFrontManager manager)
        {
            _manager = manager;
        }

        /// <summary>
        /// Asks the service where to put the declaration: a GET on /api/EdiAuthorizations returns
        /// JSON whose DeclarationPath Post uses as the blob upload URL. On failure it returns null
        /// with exception and errorMessage set, and Post stops on a null or empty result.
        /// </summary>
        string GetPathDeclaration(TypeFlux typeflux, string customerCode, out Exception exception, out string errorMessage)
        {
            exception = null;
            errorMessage = string.Empty;

            HttpWebRequest webRequest = WebRequest.Create(UrlPost + $"/api/EdiAuthorizations") as HttpWebRequest;
            webRequest.Proxy = _manager.Proxy;
            webRequest.Method = "GET";

            webRequest.ContentType = "application/json";
            webRequest.Accept = "application/json";

            // The token is read at call time, so a connect or an existing token must come first;
            // with an empty token only the prefix is sent.
            webRequest.Headers.Add(HttpRequestHeader.Authorization, SecurityConstants.BearerPrefix + _manager.OAuthHelper.AccessToken);
            // The flow type is sent as its enum name; the customer header is added only for a
            // non-empty code.
            webRequest.Headers.Add("X-EDIAUTH-TYPEFLUX", typeflux.ToString());

            if (!string.IsNullOrEmpty(customerCode))
            {
                webRequest.Headers.Add("X-EDIAUTH-ASCUSTOMER", customerCode);
            }
            try
            {
                // 100000 ms, so GetResponse waits up to 100 seconds.
                webRequest.Timeout = 100000;

                using (var response = (HttpWebResponse)webRequest.GetResponse())
                {
                    using (var responseStream = response.GetResponseStream())
                    {
                        //get result

                        using (var reader = new StreamReader(responseStream))
                        {
                            var task = reader.ReadToEnd();
                            var result = JsonConvert.DeserializeObject<EdiAuthorization>(task);
                            // An empty DeclarationPath is returned as is; Post then stops with the
                            // empty errorMessage set above.
                            return result.DeclarationPath;
                        }
                    }
                }
            }
            // A timeout or DNS failure has no response: the catch below gives the URL message.
            catch (WebException ex) when (ex.Response != null)
            {
                exception = ex;
                using (var reader = new StreamReader(ex.Response.GetResponseStream()))
                {
                    var task = reader.ReadToEnd();
                    // The anonymous template only supplies the type to deserialize into: the error
                    // body is read as {"Message": "..."} at the top level, and a non-empty Message
                    // is shown to the user unchanged.
                    var parseError = new { Message = string.Empty };
                    // Malformed error JSON throws out of this catch block, because sibling catch
                    // clauses do not catch it; Post's own catch then reports ErrorMessageCantPost.
                    var result = JsonConvert.DeserializeAnonymousType(task, parseError);
                    if (result != null && !string.IsNullOrEmpty(result.Message))
                    {
                        errorMessage = result.Message;
                    }
                    else
                    {
                        var uri = new Uri(UrlPost);
                        var urlValue = uri.Scheme + Uri.SchemeDelimiter + uri.Host;
                        errorMessage = string.Format(ErrorMessageAskingUrl, urlValue);
                    }

                    return null;
                }
            }
            catch (Exception ex)
            {
                // Covers a call with no response at all, such as a timeout or a DNS failure, and a
                // success body that fails to parse; both get the URL message.
                var uri = new Uri(UrlPost);
                var urlValue = uri.Scheme + Uri.SchemeDelimiter + uri.Host;
                errorMessage = string.Format(ErrorMessageAskingUrl, urlValue);
                exception = ex;
                return null;
            }
        }
        /// <summary>
        /// Uses the same request shape as GetPathDeclaration, on
        /// /api/EdiAuthorizations/IsAuthorized, but only the status matters. Unlike the other
        /// helpers, it writes failures straight into the manager's LastException and
        /// LastErrorMessage, and IsAuthorized reads them back from there.
        /// </summary>
        bool GetIsAuthorized(TypeFlux typeflux, string customerCode)
        {
            HttpWebRequest webRequest = WebRequest.Create(UrlPost + $"/api/EdiAuthorizations/IsAuthorized") as HttpWebRequest;
            webRequest.Proxy = _manager.Proxy;
            webRequest.Method = "GET";

            webRequest.ContentType = "application/json";
            webRequest.Accept = "application/json";

            var auth = SecurityConstants.BearerPrefix + _manager.OAuthHelper.AccessToken;
            webRequest.Headers.Add(HttpRequestHeader.Authorization, auth);
            webRequest.Headers.Add("X-EDIAUTH-TYPEFLUX", typeflux.ToString());
            if (!string.IsNullOrEmpty(customerCode))
            {
                webRequest.Headers.Add("X-EDIAUTH-ASCUSTOMER", customerCode);
            }

            try
            {
                webRequest.Timeout = 100000;

                using (var response = (HttpWebResponse)webRequest.GetResponse())
                {
                    // Error statuses make GetResponse throw a WebException, which the catch below
                    // handles. Any other success status, such as 204, returns false and leaves the
                    // manager's previous error values in place, and IsAuthorized then returns
                    // those values.
                    return response.StatusCode == HttpStatusCode.OK;
                }
            }
            catch (WebException wex) when (wex.Response != null)
            {
                _manager.LastException = wex;
                using (var reader = new StreamReader(wex.Response.GetResponseStream()))
                {
                    var task = reader.ReadToEnd();
                    var parseError = new { Message = string.Empty };
                    var result = JsonConvert.DeserializeAnonymousType(task, parseError);
                    if (result != null && !string.IsNullOrEmpty(result.Message))
                    {
                        _manager.LastErrorMessage = result.Message;
                    }
                    else
                    {
                        var uri = new Uri(UrlPost);
                        var urlValue = uri.Scheme + Uri.SchemeDelimiter + uri.Host;
                        _manager.LastErrorMessage = string.Format(ErrorMessageAskingUrl, urlValue);
                    }

                    return false;
                }
            }
            catch (Exception ex)
            {
                var uri = new Uri(UrlPost);
                var urlValue = uri.Scheme + Uri.SchemeDelimiter + uri.Host;
                _manager.LastErrorMessage = string.Format(ErrorMessageAskingUrl, urlValue);
                _manager.LastException = ex;
                return false;
            }
        }
        /// <summary>
        /// Uploads Data to urlUpload, the path from GetPathDeclaration. No credential is passed to
        /// the BlobClient, so the URL itself must allow the write.
        /// </summary>
        bool UploadBlob(string urlUpload, string Data, out Exception exception, out string errorMessage)
        {
            exception = null;
            errorMessage = string.Empty;
            try
            {
                // An empty URL returns false with no exception and an empty message, so Post stops
                // without reporting anything.
                if (!string.IsNullOrEmpty(urlUpload))
                {
                    var blobClient = new BlobClient(new Uri(urlUpload));
                    if (blobClient != null)
                    {
                        // BinaryData.FromString stores the text as UTF-8 bytes.
                        blobClient.Upload(BinaryData.FromString(Data));
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                // The message names the scheme and host of the upload URL, not of the base URL,
                // and leaves out its path and query.
                var uri = new Uri(urlUpload);
                var urlValue = uri.Scheme + Uri.SchemeDelimiter + uri.Host;
                errorMessage = string.Format(ErrorMessageUploading, urlValue);
                exception = ex;
                return false;
            }

            return false;
        }


        /// <summary>
        /// Posts the metadata JSON to {UrlPost}/odata/ followed by the flow type name and an "s",
        /// and returns the IdEnvoi of the created record as text. It returns null when the call
        /// fails or the body is empty; only the failure cases set exception and errorMessage.
        /// </summary>
        string SendRequestRessource(TypeFlux typeflux, string customerCode, string message, out Exception exception, out string errorMessage)
        {
            exception = null;
            errorMessage = string.Empty;
            try
            {
                HttpWebRequest webRequest = WebRequest.Create($"{UrlPost}/odata/{typeflux}s") as HttpWebRequest;
                webRequest.Proxy = _manager.Proxy;
                webRequest.Method = "POST";

                webRequest.ContentType = "application/json";
                webRequest.Accept = "application/json";

                var auth = SecurityConstants.BearerPrefix + _manager.OAuthHelper.AccessToken;
                webRequest.Headers.Add("Authorization", auth);
                webRequest.Headers.Add("X-EDIAUTH-TYPEFLUX", typeflux.ToString());
                if (!string.IsNullOrEmpty(customerCode))
                {
                    webRequest.Headers.Add("X-EDIAUTH-ASCUSTOMER", customerCode);
                }

                // ContentLength must count UTF-8 bytes, not characters: a 10-character message
                // with one accented letter is 11 bytes.
                byte[] dataBytes = Encoding.UTF8.GetBytes(message);
                webRequest.ContentLength = dataBytes.GetLength(0);


                using (Stream stream = webRequest.GetRequestStream())
                {
                    stream.Write(dataBytes, 0, dataBytes.GetLength(0));
                    stream.Close();
                }

                using (var response = (HttpWebResponse)webRequest.GetResponse())
                {
                    var returnVal = string.Empty;
                    using (var responseStream = response.GetResponseStream())
                    {
                        using (var reader = new StreamReader(responseStream))
                        {
                            returnVal = reader.ReadToEnd();
                            reader.Close();
                            responseStream.Close();
                        }
                    }
                    webRequest.Abort();
                    response.Close();
                    // An empty success body falls through to return null, with errorMessage still
                    // empty.
                    if (!string.IsNullOrEmpty(returnVal))
                    {
                        try
                        {
                            var result = JsonConvert.DeserializeObject<EdiPostResult>(returnVal);
                            if (result != null)
                            {
                                return result.IdEnvoi.ToString();
                            }
                        }
                        catch (Exception jex)
                        {
                            // This is thrown inside the outer try, so the general catch below
                            // replaces the message with ErrorMessageSending and keeps this
                            // exception, raw body included, as exception.
                            throw new Exception("Can't deserialize response:" + Environment.NewLine + returnVal, jex);
                        }
                    }
                }
            }
            catch (WebException wex) when (wex.Response != null)
            {
                using (var reader = new StreamReader(wex.Response.GetResponseStream()))
                {
                    var errorBody = reader.ReadToEnd();
                    // This error body is read with the message nested as {"Error": {"Message":
                    // ...}}, a different shape from the top-level Message that GetPathDeclaration
                    // reads.
                    var parseError = new { Error = new { Message = string.Empty } };
                    var result = parseError;
                    try
                    {
                        result = JsonConvert.DeserializeAnonymousType(errorBody, parseError);
                    }
                    catch (Exception jex)
                    {
                        // A body that is not such JSON keeps its raw text in the message, after
                        // the parse error, so the user sees what the server sent.
                        result = new { Error = new { Message = "Error deserialization error (" + jex.Message + "):" + errorBody } };
                    }
                    if (result != null && result.Error != null && !string.IsNullOrEmpty(result.Error.Message))
                    {
                        errorMessage = result.Error.Message;
                    }
                    else
                    {
                        var uri = new Uri(UrlPost);
                        var urlValue = uri.Scheme + Uri.SchemeDelimiter + uri.Host;
                        errorMessage = string.Format(ErrorMessageSending, urlValue);
                    }
                    // This branch sets no return value and falls through to the final return null.
                    exception = wex;
                }
            }
            catch (Exception ex)
            {
                var uri = new Uri(UrlPost);
                var urlValue = uri.Scheme + Uri.SchemeDelimiter + uri.Host;
                errorMessage = string.Format(ErrorMessageSending, urlValue);
                exception = ex;
                return null;
            }

            return null;
        }
        /// <summary>
        /// Runs the synchronous Post on a thread-pool thread. Errors come back only through the
        /// manager's LastException and LastErrorMessage, which every other call on the same manager
        /// also sets.
        /// </summary>
        public async Task<string> PostAsync(TypeFlux type, IFlux fluxMetaData, string flux)
        {
            return await Task.Run(() =>
            {
                return Post(type, fluxMetaData, flux);
            });
        }

        /// <summary>
        /// Awaits the Post above and passes its result, empty or null on failure, to onCompleted; a
        /// null callback is skipped.
        /// </summary>
        public async Task PostAsync(TypeFlux type, IFlux fluxMetaData, string flux, Action<string> onCompleted)
        {
            var result = await PostAsync(type, fluxMetaData, flux);
            onCompleted?.Invoke(result);
        }

        /// <summary>
        /// Copies the out values into the manager even on success, so a successful post leaves
        /// LastException null and LastErrorMessage empty.
        /// </summary>
        public string Post(TypeFlux type, IFlux fluxMetaData, string flux)
        {
            var result = Post(type, fluxMetaData, flux, out Exception exception, out string errorMessage);
            _manager.LastException = exception;
            _manager.LastErrorMessage = errorMessage;
            return result;
        }
        public string Post(TypeFlux type, IFlux fluxMetaData, string flux, out Exception exception, out string errorMessage)
        {
            exception = null;
            // fluxMetaData and its DeclarationEmetteur are used before the try, so a null here
            // reaches the caller as an exception.
            if (string.IsNullOrEmpty(fluxMetaData.DeclarationEmetteur.CodeOctave))
            {
                // The fallback writes the manager's code into the caller's metadata, so the posted
                // JSON carries the code too.
                fluxMetaData.DeclarationEmetteur.CodeOctave = _manager.CustomerCode;
            }
            var customerCode = fluxMetaData.DeclarationEmetteur.CodeOctave;

            if (string.IsNullOrEmpty(customerCode))
            {
                errorMessage = ErrorMessageCustomerCodeMissing;
                return string.Empty;
            }
            try
            {
                if (!_manager.OnLine)
                {
                    // Connects only when not already online. The last exception is kept as it is, so
                    // its inner exception keeps its type for the test below.
                    if (!_manager.OAuthHelper.Connect(!EnumExtenstions.IsPlatform(_manager.Environment.Identity.Mode)) && _manager.LastException != null)
                    {
                        exception = _manager.LastException;
                    }
                }
                // Stops only when connecting produced an exception and no token is present; if an
                // earlier token remains, the post goes ahead.
                if (exception != null && string.IsNullOrEmpty(_manager.OAuthHelper.AccessToken))
                {
                    // A WebException or OAuthWebException as inner exception means the identity
                    // server could not be reached; anything else is reported as not authenticated.
                    if (exception.InnerException is WebException || exception.InnerException is OAuthWebException)
                    {
                        errorMessage = ErrorMessageServerUnavailable;
                    }
                    else
                    {
                        errorMessage = ErrorMessageNotAuthenticated;
                    }
                    return string.Empty;
                }

                // Each step below overwrites exception and errorMessage, so the caller gets the
                // values of the step that stopped the flow or, on success, those of
                // SendRequestRessource.
                var pathDeclaration = GetPathDeclaration(type, customerCode, out exception, out errorMessage);
                if (string.IsNullOrEmpty(pathDeclaration))
                {
                    return string.Empty;
                }

                if (!UploadBlob(pathDeclaration, flux, out exception, out errorMessage))
                {
                    return string.Empty;
                }

                // The blob URL goes into the metadata so the posted record points at the uploaded
                // content.
                fluxMetaData.DeclarationLocation = pathDeclaration; // simplify by default 
                // NullValueHandling.Ignore leaves null properties out of the JSON instead of
                // sending them as null.
                var serializerSettings = new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore,
                };

                var fluxMetaDataJson = JsonConvert.SerializeObject(fluxMetaData, serializerSettings);


                return SendRequestRessource(type, customerCode, fluxMetaDataJson, out exception, out errorMessage);
            }
            catch (Exception ex)
            {
                // Catches whatever the steps let through, such as malformed error JSON, under one
                // generic message.
                errorMessage = ErrorMessageCantPost;
                exception = ex;
                return string.Empty;
            }
        }

        /// <summary>
        /// Forces OnLine to true for this one post, so the connect step is skipped and the current
        /// token is used as is; disposing the context restores the previous flag, also when Post
        /// throws.
        /// </summary>
        public string PostOnline(TypeFlux type, IFlux fluxMetaData, string flux)
        {
            using (new EdiPostFrontManagerOnlineContext(_manager, true))
            {
                return Post(type, fluxMetaData, flux);
            }
        }

        /// <summary>
        /// Awaits the authorization check and hands its result to onCompleted; a null callback is
        /// skipped.
        /// </summary>
        public async Task IsAuthorizedAsync(TypeFlux type,
            string customerCode,
            Action<bool> onCompleted)
        {
            var result = await IsAuthorizedAsync(type, customerCode);
            onCompleted?.Invoke(result);
        }

        /// <summary>
        /// Runs IsAuthorized on a thread-pool thread; the default null customerCode fails with the
        /// missing customer code message.
        /// </summary>
        public async Task<bool> IsAuthorizedAsync(TypeFlux type,
            string customerCode = null)
        {
            return await Task.Run(() =>
            {
                return IsAuthorized(type, customerCode);
            });
        }

        /// <summary>
        /// Like Post, copies the out values into the manager, so a success clears the previous
        /// error values.
        /// </summary>
        public bool IsAuthorized(TypeFlux type,
            string customerCode)
        {
            var result = IsAuthorized(type, customerCode, out Exception exception, out string errorMessage);
            _manager.LastException = exception;
            _manager.LastErrorMessage = errorMessage;
            return result;
        }
        /// <summary>
        /// Unlike Post, this has no fallback to the manager's customer code: an empty customerCode
        /// fails, but only after the connect attempt.
        /// </summary>
        public bool IsAuthorized(TypeFlux type,
            string customerCode,
            out Exception exception, out string errorMessage)
        {
            exception = null;
            errorMessage = string.Empty;
            try
            {
                if (!_manager.OnLine)
                {
                    // Connect's return value is not used; the token check below decides whether to
                    // go on.
                    _manager.OAuthHelper.Connect(!EnumExtenstions.IsPlatform(_manager.Environment.Identity.Mode));
                }

                if (string.IsNullOrEmpty(customerCode))
                {
                    errorMessage = ErrorMessageCustomerCodeMissing;
                    return false;
                }

                // Without an access token no request is sent, and the message names the flow type
                // through ErrorMessageNotAuthorized.
                if (exception != null || string.IsNullOrEmpty(_manager.OAuthHelper.AccessToken))
                {
                    if (exception?.InnerException is WebException || exception?.InnerException is OAuthWebException)
                    {
                        errorMessage = ErrorMessageServerUnavailable;
                    }
                    else
                        errorMessage = string.Format(ErrorMessageNotAuthorized, type.ToString());
                    return false;
                }

                if (GetIsAuthorized(type, customerCode))
                {
                    return true;
                }
                // GetIsAuthorized writes a refusal to the manager, which the caller then sets from
                // these two.
                exception = _manager.LastException;
                errorMessage = _manager.LastErrorMessage;
                return false;
            }
            catch (Exception ex)
            {
                // Anything thrown by the connect or the check, apart from what GetIsAuthorized
                // catches itself, ends here with a generic message.
                exception = ex;
                errorMessage = ErrorMessageCantAuthorize;
                return false;
            }

        }
        /// <summary>
        /// Forces OnLine to true so the check uses the current token without connecting, and
        /// restores the flag when the context is disposed.
        /// </summary>
        public bool IsAuthorizedOnline(TypeFlux type,
            string customerCode = null)
        {
            using (new EdiPostFrontManagerOnlineContext(_manager, true))
            {
                return IsAuthorized(type, customerCode);
            }
        }
    }
}
