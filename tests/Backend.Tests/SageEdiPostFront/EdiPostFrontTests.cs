using Sage.CloudID.Helper.ComModels;
using Sage.Edi.Declarations.Data.Common;
using Sage.EdiPostFront;
using Sage.EdiPostFront.Settings;
using Sage.EdiPostFront.Settings.Model;
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Reflection;
using Xunit;

namespace Backend.Tests.SageEdiPostFront
{
    [Collection("stubs")]
    public class EdiPostFrontTests
    {
        /// <summary>
        /// Post returns this message without signing in when the manager's CustomerCode is empty,
        /// and IsAuthorized returns it after signing in.
        /// </summary>
        const string CustomerCodeMissing = "Suivi des envois impossible : code client non renseigné dans votre application Sage";

        /// <summary>
        /// The test's sign-in helper in place of the WPF one: Connect succeeds when it holds a token.
        /// </summary>
        class SignIn : ISageCloudIDHelper
        {
            /// <summary>
            /// Counts calls to Connect, so a test can tell whether a path signed in and how many
            /// times.
            /// </summary>
            public int Connects;
            public string AccessToken { get; set; } = "token-of-the-test";
            /// <summary>
            /// The pre-increment makes every call count even when it fails; Connects is 1 or more
            /// after it, so the result rests on AccessToken alone (AccessToken "" gives false with
            /// Connects at 1).
            /// </summary>
            public bool Connect(bool ShowGui) => ++Connects > 0 && AccessToken != "";
            /// <summary>
            /// Logout and GetUserInfos throw, so a test fails if any path it takes calls them.
            /// </summary>
            public bool Logout() => throw new NotSupportedException();
            public string Scope => "";
            public bool RetrieveRefreshToken { get; set; }
            public string LastError => "";
            public EnSageCloudIDEnvironment Environment => EnSageCloudIDEnvironment.Dev;
            public string ClientId => "";
            public string Audience => "";
            public bool EnableLog { get; set; }
            public IUserInfos GetUserInfos() => throw new NotSupportedException();
        }

        /// <summary>
        /// Returns the manager through out because the tests set its CustomerCode and read its
        /// error state; the helper keeps that same manager, so both see the same values.
        /// </summary>
        static PostAzureHelper Build(SignIn signIn, out EdiPostFrontManager manager)
        {
            manager = new EdiPostFrontManager(signIn, SettingsHelper.ExtraSettings.EdiEnvironments.GetDefaultEdiEnvironment());
            return new PostAzureHelper(manager);
        }

        /// <summary>
        /// The purchase, through the stand-in's own route.
        /// </summary>
        static void Buy(string customer)
        {
            // A non-success status throws here, which stops the test before the helper is called;
            // .Result blocks until the server answers.
            using (var http = new HttpClient())
                http.PostAsync($"http://127.0.0.1:3000/stub/EdiAuthorizations/{customer}/Dsn", null).Result.EnsureSuccessStatusCode();
        }

        [Fact]
        public void PostUploadsTheFluxThenPostsItsMetadata()
        {
            // The purchase must be on the server before Post checks authorization.
            Buy("POST1");
            var helper = Build(new SignIn(), out var manager);
            // Post takes the customer code from the manager, not as an argument.
            manager.CustomerCode = "POST1";
            var flux = new Flux();
            // Post returns the id of the sending as text; the other tests show it is "" on
            // failure.
            string idEnvoi = helper.Post(TypeFlux.Dsn, flux, "S10.G00.00.001,'DSN'");
            // int.Parse throws on "", and the message argument puts the manager's error into the
            // failure output.
            Assert.True(int.Parse(idEnvoi) > 0, manager.LastErrorMessage);
            Assert.Equal("", manager.LastErrorMessage);
            // Post writes back into the Flux: the sender code comes from CustomerCode, and the
            // location is a URL on the server that received the upload.
            Assert.Equal("POST1", flux.DeclarationEmetteur.CodeOctave);
            Assert.StartsWith("http://127.0.0.1:3000/", flux.DeclarationLocation);
        }

        [Fact]
        public void IsAuthorizedForABoughtFluxType()
        {
            Buy("AUTH1");
            var signIn = new SignIn();
            var helper = Build(signIn, out var manager);
            // IsAuthorized takes the customer code as an argument, so CustomerCode is left unset
            // here.
            Assert.True(helper.IsAuthorized(TypeFlux.Dsn, "AUTH1"), manager.LastErrorMessage);
            // The Online form takes the caller as signed in and leaves OnLine as it was.
            Assert.True(helper.IsAuthorizedOnline(TypeFlux.Dsn, "AUTH1"));
            // Connect was called once across both calls, so only IsAuthorized signed in.
            Assert.Equal(1, signIn.Connects);
            // OnLine is still false after a successful IsAuthorized.
            Assert.False(manager.OnLine);
        }

        [Fact]
        public void RefusedWithTheServerMessageUnlessBoughtAndSignedIn()
        {
            // NOTBOUGHT is never bought, so the server refuses it.
            var helper = Build(new SignIn(), out var manager);
            Assert.False(helper.IsAuthorized(TypeFlux.Dsn, "NOTBOUGHT"));
            // The message is the server's refusal, naming the customer and the flux type.
            Assert.Equal("Le client NOTBOUGHT n'est pas autorisé à envoyer des flux Dsn.", manager.LastErrorMessage);
            manager.CustomerCode = "NOTBOUGHT";
            // Post fails on the same refusal, returns "", and keeps the HTTP failure as a
            // WebException.
            Assert.Equal("", helper.Post(TypeFlux.Dsn, new Flux(), "flux"));
            Assert.Equal("Le client NOTBOUGHT n'est pas autorisé à envoyer des flux Dsn.", manager.LastErrorMessage);
            Assert.IsType<WebException>(manager.LastException);

            Buy("NOSIGNIN");
            // An empty token makes Connect fail while the customer is bought, so the refusal comes
            // from signing in, not from the purchase.
            helper = Build(new SignIn { AccessToken = "" }, out manager);
            Assert.False(helper.IsAuthorized(TypeFlux.Dsn, "NOSIGNIN"));
            Assert.Equal("Service Dsn : vous n'êtes pas authentifié. Demande d'autorisation rejetée.", manager.LastErrorMessage);
            manager.CustomerCode = "NOSIGNIN";
            Assert.Equal("", helper.Post(TypeFlux.Dsn, new Flux(), "flux"));
            // Post still reaches the server without a token, and the server answers 401.
            Assert.Contains("(401)", manager.LastException.Message);
        }

        /// <summary>
        /// Here the manager is built by hand on a portal with no listener, instead of on the
        /// default environment.
        /// </summary>
        [Fact]
        public void AServerOutOfReachIsNamedInTheMessage()
        {
            // Nothing listens on port 1: the connection is refused and the WebException has no response.
            var manager = new EdiPostFrontManager(new SignIn(), new EdiEnvironment { EdiDeclaratifPortal = "http://127.0.0.1:1" });
            // PostAzureHelper is built directly because Build always uses the default environment.
            var helper = new PostAzureHelper(manager);
            manager.CustomerCode = "C1";
            Assert.False(helper.IsAuthorized(TypeFlux.Dsn, "C1"));
            Assert.Equal("Erreur de communication : veuillez vérifier votre accès à l’url \r\n http://127.0.0.1.", manager.LastErrorMessage);
            Assert.Equal("", helper.Post(TypeFlux.Dsn, new Flux(), "flux"));
            Assert.Equal("Erreur de communication : veuillez vérifier votre accès à l’url \r\n http://127.0.0.1.", manager.LastErrorMessage);
            // The metadata post, the last step after the upload.
            object[] args = { TypeFlux.Dsn, "C1", "{}", null, null };
            // The private method is reached through reflection; Invoke writes its out or ref
            // parameters back into args, so the message shows up in args[4] while the return value
            // is null.
            Assert.Null(typeof(PostAzureHelper).GetMethod("SendRequestRessource", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(helper, args));
            // For this last step the message says "transmission", where the earlier steps say
            // "communication".
            Assert.Equal("Erreur de transmission : veuillez vérifier votre accès à l’url \r\n http://127.0.0.1.", args[4]);

            // Signing in failed because the identity server could not be reached.
            helper = Build(new SignIn { AccessToken = "" }, out manager);
            manager.CustomerCode = "C1";
            // The manager already holds an exception whose inner WebException marks the identity
            // server as unreachable; with Connect failing, Post reports the service as
            // unavailable.
            manager.LastException = new Exception("Connect", new WebException("Unreachable"));
            Assert.Equal("", helper.Post(TypeFlux.Dsn, new Flux(), "flux"));
            Assert.StartsWith("Service actuellement indisponible", manager.LastErrorMessage);
        }

        [Fact]
        public void EmptyCustomerCodeIsRefusedBeforeTheServer()
        {
            var signIn = new SignIn();
            var helper = Build(signIn, out var manager);
            // CustomerCode is never set, so Post stops on the empty code.
            Assert.Equal("", helper.Post(TypeFlux.Dsn, new Flux(), "flux"));
            Assert.Equal(CustomerCodeMissing, manager.LastErrorMessage);
            // No sign-in happened, so the refusal came before any network call.
            Assert.Equal(0, signIn.Connects);
            // IsAuthorized signs in first, then checks the code.
            Assert.False(helper.IsAuthorized(TypeFlux.Dsn, ""));
            Assert.Equal(CustomerCodeMissing, manager.LastErrorMessage);
            Assert.Equal(1, signIn.Connects);
        }

        [Fact]
        public void SettingsGiveTheDefaultOrTheNamedEnvironment()
        {
            var environments = SettingsHelper.ExtraSettings.EdiEnvironments;
            var local = environments.GetDefaultEdiEnvironment();
            // The default environment from the extra settings points at the local server.
            Assert.Equal("http://127.0.0.1:3000", local.EdiDeclaratifPortal);
            // A lookup by name returns the same instance as the default, not a copy.
            Assert.Same(local, environments.GetEdiEnvironment("LOCAL"));
            // An unknown name gives null rather than the default.
            Assert.Null(environments.GetEdiEnvironment("Prod"));

            var qa = new EdiEnvironment { Name = "Qa" };
            environments = new EdiEnvironments { List = { qa, local } };
            // With qa listed ahead of local, the default is qa, so here the default follows list
            // order.
            Assert.Same(qa, environments.GetDefaultEdiEnvironment());

            // A reload while the editor still holds the file keeps the settings read last.
            var settings = SettingsHelper.ExtraSettings;
            // FileShare.None stops any other reader from opening the file while it is held; the
            // reload is invoked through reflection inside that using block.
            using (File.Open(SettingsHelper.ExtraSettingsFileInfo().FullName, FileMode.Open, FileAccess.Read, FileShare.None))
                typeof(SettingsHelper).GetMethod("LoadExtraSettings", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            // The reload kept the same settings object, and no exception came out through Invoke.
            Assert.Same(settings, SettingsHelper.ExtraSettings);
        }
    }
}
