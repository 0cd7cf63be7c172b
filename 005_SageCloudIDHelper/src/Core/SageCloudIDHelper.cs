/*
 * Wraps an OAuth sign-in for COM callers against the URL of the chosen environment. Connect,
 * Logout and GetUserInfos each run their async counterpart through AsyncUtil.StartSTATaskInvoke
 * and block until it finishes. ConnectionAsync creates the token storage, checks client ID, scope
 * and audience, runs the authorisation and keeps the access token in a field. GetUserInfosAsync
 * reads that storage and token, so it expects a connect or logout to have run first. The three
 * async methods share one cancellation source field and report failures through LastError instead
 * of throwing.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;
using IdentityModel.OidcClient;
using IdentityModel.OidcClient.Browser;
using Sage.CloudID.Helper.ComModels;
using Sage.CloudID.Helper.Storage;
using Sage.CloudID.Helper.Utils;
using Sage.CloudID.OAuthClient;
using Sage.CloudID.OAuthClient.Exceptions;
using Sage.CloudID.OAuthClient.WPF;
using Sage.CloudID.OAuthClient.Storage;

namespace Sage.CloudID.Helper.Core
{
    public class SageCloudIDHelper : ISageCloudIDHelper
    {
        private string? _clientID = "";
        private readonly string _scope = "";
        private string? _audience = "";
        /// <summary>
        /// Defaults to true, so GetScope adds offline_access unless a caller turns this off before
        /// connecting.
        /// </summary>
        private bool _retrieveRefreshToken = true;
        /// <summary>
        /// Non-null only while an async operation runs; ConnectionAsync treats a non-null value as
        /// a request in progress.
        /// </summary>
        private CancellationTokenSource? _cancellationTokenSource;
        /// <summary>
        /// Created only by ConnectionAsync or LogoutAsync; the other members use it with the
        /// null-forgiving operator.
        /// </summary>
        private TokenStorage? _tokenStorage;
        private OAuthOptions? _options;
        private EnvironmentConfigs? _env;

        /// <summary>
        /// Set after a successful authorisation and reset by ClearStoredAccessToken.
        /// </summary>
        private Token? _accessToken;

        /// <summary>
        /// Win32 ShowWindow command that Connect uses to restore the main window.
        /// </summary>
        private const Int32 SW_RESTORE = 9;

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        static extern bool ShowWindow(IntPtr hWnd, Int32 nCmdShow);

        /// <summary>
        /// Holds the message of the latest failure and is never reset on success, so after a
        /// successful call it can still describe an earlier one.
        /// </summary>
        public string LastError { get; private set; } = "";

        /// <summary>
        /// Stores the arguments as given; the blank checks on client ID, scope and audience happen
        /// later in ConnectionAsync.
        /// </summary>
        public SageCloudIDHelper(EnSageCloudIDEnvironment env, string clientId, string scope, string audience)
        {
            _env = new EnvironmentConfigs(env);
            _clientID = clientId;
            _scope = scope;
            _audience = audience;
        }



        public string Scope => _scope;
        public bool RetrieveRefreshToken { get => _retrieveRefreshToken; set => _retrieveRefreshToken = value; }

        /// <summary>
        /// Returns the empty string while no token is held, otherwise the raw token passed through
        /// FromSecureString on every read.
        /// </summary>
        public string AccessToken => _accessToken == null ? "" : _accessToken.RawToken.FromSecureString();

        public string ClientId => _clientID;

        public EnSageCloudIDEnvironment Environment => _env.environment;

        public string Audience => _audience;

        /// <summary>
        /// Reads and writes a static flag on ConsoleHelper, so setting it on one helper affects
        /// every instance in the process.
        /// </summary>
        public bool EnableLog { get => ConsoleHelper.EnableLog; set => ConsoleHelper.EnableLog = value; }

        /// <summary>
        /// Builds the requested scopes: fixed OpenID scopes, offline_access when refresh tokens are
        /// wanted, then the caller's scope. With RetrieveRefreshToken true and scope "api" the
        /// result is "openid email profile token access_token offline_access api". The same string
        /// goes to the storage Read and Clear calls, so changing RetrieveRefreshToken between
        /// connect and logout hands them a different scope than the one used at sign-in.
        /// </summary>
        private string GetScope()
        {
            string scopes = "openid email profile token access_token ";
            if (_retrieveRefreshToken)
            {
                scopes += "offline_access ";
            }
            scopes += _scope;

            return scopes;
        }

        private void ClearStoredAccessToken()
        {
            // Assumes ConnectionAsync or LogoutAsync has run, since _tokenStorage is only created
            // there.
            string clientId = _clientID!.Trim();
            string audience = _audience!.Trim();

            // Returns without clearing when any of the three is blank; the scope is checked
            // untrimmed while the other two are trimmed first.
            if (string.IsNullOrWhiteSpace(clientId) || string.IsNullOrWhiteSpace(_scope) || string.IsNullOrWhiteSpace(audience))
                return;

            _tokenStorage!.AccessTokenStorage.Clear(
                clientId,
                GetScope(),
                audience,
                _options?.StoragePartition);

            // The in-memory token is dropped only when the stored one was cleared.
            _accessToken = null;
        }

        /// <summary>
        /// Same steps as ClearStoredAccessToken for the refresh-token store; no in-memory refresh
        /// token exists to reset.
        /// </summary>
        private void ClearStoredRefreshToken()
        {
            string clientId = _clientID!.Trim();
            string audience = _audience!.Trim();

            if (string.IsNullOrWhiteSpace(clientId) || string.IsNullOrWhiteSpace(_scope) || string.IsNullOrWhiteSpace(audience))
                return;

            _tokenStorage!.RefreshTokenStorage.Clear(
                clientId,
                GetScope(),
                audience,
                _options?.StoragePartition);
        }


        /// <summary>
        /// Builds a new OAuth client over the current storage, routing its log output through
        /// ConsoleLoggingOverride; _tokenStorage must already exist.
        /// </summary>
        private IOAuth BuildOAuthClient()
        {
            return new OAuth(ConsoleLoggingOverride, _tokenStorage!.AccessTokenStorage, _tokenStorage!.RefreshTokenStorage);
        }

        /// <summary>
        /// Uses the 1024 by 768 sign-in browser window; GetUserInfosAsync builds its factory
        /// without a browser.
        /// </summary>
        private Auth0ClientFactory BuildBrowserAuth0WPFClientFactory()
        {
            return new Auth0WPFClientFactory(_env!.Url, _clientID!, GetScope(), new SignInWebBrowserChromiumDevToolsFree("Sign in with Sage ID", 1024, 768, true, null, true));
        }

        /// <summary>
        /// Returns true only when authorisation yields a result; every other path returns false
        /// with LastError set.
        /// </summary>
        public async Task<bool> ConnectionAsync(bool showGui)
        {
            // A second call while one is running fails itself and leaves the pending request
            // running.
            if (_cancellationTokenSource != null)
            {
                LastError = "Request token already in progress";
                return false;
            }

            // Each connect replaces the storage before the inputs are checked, so a failed check
            // still leaves new storage in place.
            _tokenStorage = new TokenStorage("");

            try
            {
                if (string.IsNullOrWhiteSpace(_clientID))
                {
                    LastError = "Client ID is required";
                    return false;
                }

                if (string.IsNullOrWhiteSpace(_scope))
                {
                    LastError = "Scope is required";
                    return false;
                }

                if (string.IsNullOrWhiteSpace(_audience))
                {
                    LastError = "Audience is required";
                    return false;
                }

                // showGui sets the force and suppress interaction options to opposite values; the
                // cancellation source is created only after the checks above pass.
                try
                {
                    // Define options
                    _options = new OAuthOptions
                    {
                        ForceUserInteraction = showGui,
                        SupressUserInteraction = !showGui,
                        StoragePartition = "",
                        UILocales = "fr",
                        DeviceName = ""
                    };

                    // Create the OAuth Object
                    var oauth = BuildOAuthClient();

                    // Create the ClientFactory
                    var clientFactory = BuildBrowserAuth0WPFClientFactory();


                    // Start auth request
                    _cancellationTokenSource = new CancellationTokenSource();
                    // And ... finally ... the method to call ... and the result is in authorisationResult
                    var authorisationResult = await oauth.AuthoriseAsync(clientFactory, _audience, _options, _cancellationTokenSource.Token);


                    // A null result is treated as a rejection rather than an exception.
                    if (authorisationResult == null)
                    {
                        LastError = "Authorisation failed or was rejected";
                        return false;
                    }
                    // Authorisation Result Success, now store access Token
                    _accessToken = authorisationResult.AccessToken;

                    //Refresh Token optional
                    RefreshToken refreshToken = _tokenStorage!.RefreshTokenStorage.Read(_clientID, GetScope(), _audience, _options?.StoragePartition);

                    return true;
                }
                catch (OAuthCancelledException ex)
                {
                    // Cancellation is reported apart from errors and includes the CancelledByUser
                    // flag.
                    LastError = $"Authorisation Cancelled: By User = {ex.CancelledByUser}";
                    return false;
                }
                catch (OAuthCloudIDWebException ex)
                {
                    // Includes the error code carried by the exception alongside its message.
                    LastError = $"Cloud ID Error [{ex.Error}]: {ex.Message}";
                    return false;
                }
                catch (OAuthException ex)
                {
                    // Other OAuth errors are labelled with the exception's type name.
                    LastError = $"Error [{ex.GetType().Name}]: {ex.Message}";
                    return false;
                }
                catch (Exception ex)
                {
                    LastError = $"Error: {ex.Message}";
                    return false;
                }
            }
            finally
            {
                // Runs on every exit from the outer try, including the early check returns;
                // nulling the field lets the next connect pass the guard, while a guard rejection
                // returns before this point and leaves the running request's source alone.
                if (_cancellationTokenSource != null)
                {
                    _cancellationTokenSource.Cancel();
                    _cancellationTokenSource.Dispose();
                    _cancellationTokenSource = null;
                }
            }
        }

        /// <summary>
        /// Signs out silently through the OAuth client, then clears the stored access and refresh
        /// tokens; if the server call throws, LastError is set, false is returned and local tokens
        /// stay.
        /// </summary>
        public async Task<bool> LogoutAsync()
        {
            try
            {
                // Before any sign-in, the storage is opened here so the refresh token kept on disk
                // is cleared too.
                _tokenStorage ??= new TokenStorage("");
                IOAuth oauth = BuildOAuthClient();

                // Replaces the shared source without checking for a running operation; the finally
                // later cancels and disposes whichever source the field then holds.
                _cancellationTokenSource = new CancellationTokenSource();
                var clientFactory = BuildBrowserAuth0WPFClientFactory();
                CancellationToken cancellationToken = _cancellationTokenSource.Token;
                // Local tokens are cleared only after the server-side logout returns.
                LogoutResult result = await oauth.LogoutAsync(
                    clientFactory,
                    false, //Operate Silently
                    cancellationToken
                    );

                // Each clear returns early when client ID, scope or audience is blank, so logout
                // can return true with nothing cleared.
                ClearStoredAccessToken();
                ClearStoredRefreshToken();

                return true;
            }
            catch (OAuthCloudIDWebException ex)
            {
                LastError = $"Cloud ID Error [{ex.Error}]: {ex.Message}";
                return false;
            }
            catch (OAuthException ex)
            {
                LastError = $"Error [{ex.GetType().Name}]: {ex.Message}";
                return false;
            }
            catch (Exception ex)
            {
                LastError = $"Error: {ex.Message}";
                return false;
            }
            finally
            {
                if (_cancellationTokenSource != null)
                {
                    _cancellationTokenSource.Cancel();
                    _cancellationTokenSource.Dispose();
                    _cancellationTokenSource = null;
                }
            }
        }

        /// <summary>
        /// Colours each log line by level: white for Debug, red for Exception, yellow for any other
        /// level. The previous colour is restored even if writing throws.
        /// </summary>
        private static void ConsoleLoggingOverride(LogLevel logLevel, string message)
        {
            ConsoleColor oldColor = Console.ForegroundColor;

            try
            {
                switch (logLevel)
                {
                    case LogLevel.Debug:
                        Console.ForegroundColor = ConsoleColor.White;
                        break;
                    case LogLevel.Exception:
                        Console.ForegroundColor = ConsoleColor.Red;
                        break;
                    default:
                        Console.ForegroundColor = ConsoleColor.Yellow;
                        break;
                }

                ConsoleHelper.WriteLine("[{0}] {1}", logLevel, message);
            }
            finally
            {
                Console.ForegroundColor = oldColor;
            }
        }

        /// <summary>
        /// Starts ConnectionAsync first so the sign-in window can appear, then, with the GUI shown,
        /// waits for a main window and brings it forward before blocking on the result.
        /// </summary>
        public bool Connect(bool ShowGui)
        {
            int timeout = 0;
            var result = AsyncUtil.StartSTATaskInvoke<bool>(async () => await ConnectionAsync(ShowGui));
            if (ShowGui)
            {
                // Polls every 100 ms while timeout is at most 5000: it takes the values 0, 100, …,
                // 5000, so up to 51 sleeps, about 5.1 seconds, before giving up.
                while ((Process.GetCurrentProcess().MainWindowHandle == IntPtr.Zero) && (timeout <= 5000))
                {
                    Process.GetCurrentProcess().Refresh();
                    Thread.Sleep(100);
                    timeout += 100;
                }
                // Both calls run even when the wait timed out with no window, and their return
                // values are discarded.
                _ = ShowWindow(Process.GetCurrentProcess().MainWindowHandle, SW_RESTORE);
                _ = SetForegroundWindow(Process.GetCurrentProcess().MainWindowHandle);
            }
            // Wait rethrows any exception the task ended with, wrapped in an AggregateException.
            result.Wait();
            return result.Result;

        }

        /// <summary>
        /// Blocking wrapper; returns null when GetUserInfosAsync fails, with LastError set.
        /// </summary>
        public IUserInfos GetUserInfos()
        {
            var result = AsyncUtil.StartSTATaskInvoke<IUserInfos>(async () => await GetUserInfosAsync());
            result.Wait();
            return result.Result;
        }

        /// <summary>
        /// Requests user-info claims with the current access token and copies family_name,
        /// given_name and email into a new UserInfos. A missing claim leaves that property unset
        /// instead of failing.
        /// </summary>
        public async Task<IUserInfos> GetUserInfosAsync()
        {
            try
            {
                UserInfos retVal = new UserInfos();

                // Create the OAuth Object
                OAuth oauth = new OAuth(ConsoleLoggingOverride, _tokenStorage!.AccessTokenStorage, _tokenStorage!.RefreshTokenStorage);

                // Create the ClientFactory
                var clientFactory = new Auth0WPFClientFactory(_env!.Url, _clientID!, GetScope());

                // Start user info request
                _cancellationTokenSource = new CancellationTokenSource();
                // Passes the access token field as it stands, which is null before any connect and
                // after logout.
                UserInfoResult userInfoResult = await ((IOAuth)oauth).GetUserInfoAsync(clientFactory, _accessToken, _cancellationTokenSource.Token);

                // Claim types match exactly and case-sensitively; when a type repeats, the first
                // claim wins.
                Claim? claim = userInfoResult.Claims.FirstOrDefault(c => c.Type.Equals("family_name"));
                if (claim != null)
                    retVal.LastName = claim.Value;
                claim = userInfoResult.Claims.FirstOrDefault(c => c.Type.Equals("given_name"));
                if (claim != null)
                    retVal.FirstName = claim.Value;
                claim = userInfoResult.Claims.FirstOrDefault(c => c.Type.Equals("email"));
                if (claim != null)
                    retVal.Email = claim.Value;


                return retVal;
            }
            catch (OAuthCloudIDWebException ex)
            {
                LastError = $"Cloud ID Error [{ex.Error}]: {ex.Message}";
                // Hands null to COM callers despite the non-nullable return type.
                return null!;
            }
            catch (OAuthException ex)
            {
                LastError = $"Error [{ex.GetType().Name}]: {ex.Message}";
                return null!;
            }
            catch (Exception ex)
            {
                LastError = $"Error: {ex.Message}";
                return null!;
            }
            finally
            {
                // Leaves the shared field null afterwards, which also reopens the connect guard.
                if (_cancellationTokenSource != null)
                {
                    _cancellationTokenSource.Cancel();
                    _cancellationTokenSource.Dispose();
                    _cancellationTokenSource = null;
                }
            }
        }
        /// <summary>
        /// Blocking wrapper over LogoutAsync, run through the same invoke helper as Connect.
        /// </summary>
        public bool Logout()
        {
            var result = AsyncUtil.StartSTATaskInvoke<bool>(async () => await LogoutAsync());
            result.Wait();
            return result.Result;
        }
    }
}
