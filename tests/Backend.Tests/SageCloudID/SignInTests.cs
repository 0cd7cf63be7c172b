/*
 * Checks the OAuth sign-in of the cloud ID client with no window: an IBrowser that follows the
 * redirect over HTTP takes the place of the sign-in page. Tokens go to an in-memory access-token
 * store and a refresh-token store kept in a per-test temp folder. xUnit creates a new instance of
 * the class for each test, so every test starts with empty stores and a zero call count. Authorise
 * either forces or suppresses user interaction, and the tests count browser calls to see when the
 * flow reuses a token, refreshes it or has to prompt.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using IdentityModel.OidcClient.Browser;
using Sage.CloudID.Helper.ComModels;
using Sage.CloudID.Helper.Core;
using Sage.CloudID.OAuthClient;
using Sage.CloudID.OAuthClient.Exceptions;
using Sage.CloudID.OAuthClient.Storage;
using Sage.CloudID.OAuthClient.WPF;
using Xunit;

namespace Backend.Tests.SageCloudID
{
    /// <summary>
    /// The sign-in of 005's helper without its WPF window: OAuth and the Auth0 client against the sign-in stand-in.
    /// </summary>
    [Collection("stubs")]
    public class SignInTests
    {
        /// <summary>
        /// Plays the sign-in window: follows the authorize or logout redirect up to the end URL, or closes at once.
        /// </summary>
        private sealed class HttpBrowser : IBrowser
        {
            /// <summary>
            /// Counts invocations, so tests can prove that a silent sign-in never opened the page.
            /// </summary>
            public int Calls;
            /// <summary>
            /// When set, every invocation answers as if the user had closed the window.
            /// </summary>
            public bool Close;

            public async Task<BrowserResult> InvokeAsync(BrowserOptions options, CancellationToken cancellationToken = default)
            {
                Calls++;
                if (Close)
                    return new BrowserResult { ResultType = BrowserResultType.UserCancel };
                // Redirects are not followed, so the first response's Location header can be read;
                // it must start with the end URL, which carries the result back.
                using (var http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false }))
                {
                    var response = await http.GetAsync(options.StartUrl, cancellationToken);
                    // Null when the response is not a redirect, which then fails the assertion
                    // below.
                    string location = response.Headers.Location?.ToString();
                    Assert.StartsWith(options.EndUrl, location);
                    return new BrowserResult { ResultType = BrowserResultType.Success, Response = location };
                }
            }
        }

        // The scope as 005's helper builds it.
        private const string Scope = "openid email profile token access_token offline_access payroll";
        private readonly HttpBrowser browser = new HttpBrowser();
        private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        /// <summary>
        /// Not readonly: a test replaces it to start a new session that keeps only the refresh
        /// token.
        /// </summary>
        private InMemoryOAuthAccessTokenStorage accessTokens = new InMemoryOAuthAccessTokenStorage();

        /// <summary>
        /// The domain points at loopback port 3000 under /cloudid, and the factory uses this test's
        /// browser.
        /// </summary>
        private Auth0ClientFactory Factory() => new Auth0WPFClientFactory("127.0.0.1:3000/cloudid", "client-1", Scope, browser);

        /// <summary>
        /// Each call builds a new store over the same folder, so reads see what an earlier instance
        /// wrote.
        /// </summary>
        private PersistentOAuthRefreshTokenStorage RefreshTokens() => new PersistentOAuthRefreshTokenStorage(folder, IsolatedStorageScope.None);

        /// <summary>
        /// The log callback discards every message.
        /// </summary>
        private IOAuth OAuth() => new OAuth((level, message) => { }, accessTokens, RefreshTokens());

        /// <summary>
        /// showGui true forces the page; false suppresses it, so only stored or refreshable tokens
        /// can succeed. The empty partition is the same one used in the Read and Clear calls.
        /// </summary>
        private Task<AuthorisationResult> Authorise(bool showGui) => OAuth().AuthoriseAsync(Factory(), "payroll-api",
            new OAuthOptions { ForceUserInteraction = showGui, SupressUserInteraction = !showGui, StoragePartition = "", UILocales = "fr", DeviceName = "" },
            CancellationToken.None);

        [Fact]
        public async Task SignInStoresBothTokensThenReusesOrRefreshesWithoutTheBrowser()
        {
            string token = (await Authorise(true)).AccessToken.RawToken.FromSecureString();
            Assert.Equal(1, browser.Calls);
            Assert.NotEmpty(token);
            // The refresh token is stored under client, scope, audience and partition.
            Assert.NotNull(RefreshTokens().Read("client-1", Scope, "payroll-api", ""));

            // The silent call gets back the same access token from the in-memory store.
            Assert.Equal(token, (await Authorise(false)).AccessToken.RawToken.FromSecureString());

            // 005 starts each Connect with new storages: the refresh token kept in the file gets a new access token.
            accessTokens = new InMemoryOAuthAccessTokenStorage();
            string refreshed = (await Authorise(false)).AccessToken.RawToken.FromSecureString();
            // A different access token, obtained from the stored refresh token with no further
            // browser call.
            Assert.NotEqual(token, refreshed);
            Assert.Equal(1, browser.Calls);
        }

        [Fact]
        public async Task SignInFailsWithoutStoredTokenWhenInteractionIsSuppressedOrTheWindowIsClosed()
        {
            // Nothing is stored and interaction is suppressed, so it fails without opening the
            // page.
            await Assert.ThrowsAsync<OAuthException>(() => Authorise(false));
            Assert.Equal(0, browser.Calls);

            browser.Close = true;
            var cancelled = await Assert.ThrowsAsync<OAuthCancelledException>(() => Authorise(true));
            Assert.True(cancelled.CancelledByUser);
            // A cancelled sign-in stores no refresh token.
            Assert.Null(RefreshTokens().Read("client-1", Scope, "payroll-api", ""));
        }

        [Fact]
        public async Task UserInfoGivesTheClaimsOfTheSignedInUserAndRefusesAnUnknownToken()
        {
            Token token = (await Authorise(true)).AccessToken;
            UserInfoResult info = await OAuth().GetUserInfoAsync(Factory(), token, CancellationToken.None);
            Assert.Equal("Camille", info.Claims.First(c => c.Type == "given_name").Value);
            Assert.Equal("Martin", info.Claims.First(c => c.Type == "family_name").Value);
            Assert.Equal("camille.martin@example.com", info.Claims.First(c => c.Type == "email").Value);

            // A token the server does not know is refused even though it has not expired.
            await Assert.ThrowsAsync<OAuthCloudIDWebException>(() => OAuth().GetUserInfoAsync(Factory(), new Token("unknown", DateTime.UtcNow.AddHours(1)), CancellationToken.None));
        }

        [Fact]
        public async Task LogoutGoesThroughTheSignOutPageAndTheStoredTokensAreCleared()
        {
            await Authorise(true);
            await OAuth().LogoutAsync(Factory(), false, CancellationToken.None);
            // The logout page is the second browser call after the sign-in.
            Assert.Equal(2, browser.Calls);

            // As 005's Logout does after the sign-out page.
            accessTokens.Clear("client-1", Scope, "payroll-api", "");
            RefreshTokens().Clear("client-1", Scope, "payroll-api", "");
            Assert.Null(RefreshTokens().Read("client-1", Scope, "payroll-api", ""));
            // With both stores cleared, a silent sign-in has nothing to reuse or refresh.
            await Assert.ThrowsAsync<OAuthException>(() => Authorise(false));
        }

        [Fact]
        public async Task HelperLogoutBeforeAnySignInReportsItsFailureInLastError()
        {
            // The helper's sign-out window needs WPF, which Mono lacks: the failure comes back as false and LastError.
            var helper = new SageCloudIDHelper(EnSageCloudIDEnvironment.Dev, "client-1", "payroll", "payroll-api");
            Assert.False(await helper.LogoutAsync());
            Assert.NotEmpty(helper.LastError);
        }
    }
}
