/*
 * Holds process-wide state for the library: one host builder with the HttpClient factory and
 * logging registered, the switch for HTTP logging, and an encrypted rolling log file. The static
 * constructor routes host logging through DynamicHttpLogFilterProvider and gives log4net a basic
 * configuration. EnableLog turns logging on and, the first time, calls AddLogger to attach the
 * encrypted file appender, which takes CustomerId, Key and Namespaces at that moment. AddService
 * builds each API helper from a copy of the shared registrations.
 */
using log4net;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Http.Logging;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Log4Net.AspNetCore;
using PmePaieApiClient.Core;
using System;
using System.IO;
using System.IO.Compression;
using System.Runtime.InteropServices;
using Microsoft.Extensions.DependencyInjection;
using PmePaieApiClient.Manager.COMModels;
using System.Net.Http;
using PmePaieApiClient.Helper.COMModels;
using Polly;
using PmePaieApiClient.COMModels;

namespace PmePaieApiClient.ApiClient
{
    [ComVisible(false)]
    public static class ApiClientManager
    {
        public static string Namespaces { get; set; }

        /// <summary>
        /// Created once by the static constructor; AddService copies its service registrations for
        /// each new client.
        /// </summary>
        private static HostApplicationBuilder? builder = null;
        public static bool EnableLog {
            get
            {
                return DynamicHttpLogFilterProvider.IsHttpLoggingEnabled;
            }
            // Turning logging off only stops messages at DynamicHttpLogger; the appender stays
            // attached, and LoggerConfigured keeps AddLogger from running a second time.
            set {
                DynamicHttpLogFilterProvider.IsHttpLoggingEnabled = value;
                if ((value == true) && (LoggerConfigured == false))
                    AddLogger();
            }
        }
        private static CryptedFileAppender? roller = null;
        private static bool LoggerConfigured = false;

        private static string _customerId = "";
        public static string CustomerId
        {
            get
            {
                return _customerId;
            }
            set
            {
                _customerId = value;
                // The appender reads these values when it derives the key for a newly opened file,
                // so a change applies from the next file, e.g. after FlushLog.
                if (LoggerConfigured && (roller != null))
                    roller.CodeUnique = value;
            }
        }

        public static string _key {  get; set; }
        public static string Key
        {
            get
            {
                return _key;
            }
            set
            {
                _key = value;
                if (LoggerConfigured && (roller != null))
                    roller.Key = value;
            }
        }

        public static ILog? log = null;

        static ApiClientManager()
        {
            try
            {
                builder = Host.CreateApplicationBuilder();
                builder.Services.AddHttpClient();

                // Log
                InitLogger();
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public static void AddLogger()
        {
            // Set before anything else, so a setup that fails or is skipped is not retried by
            // later EnableLog calls.
            LoggerConfigured = true;

            var hierarchy = (log4net.Repository.Hierarchy.Hierarchy)LogManager.GetRepository();
            // The repository counts as configured once InitLogger has run BasicConfigurator.
            if (hierarchy.Configured)
            {
                var layout = new log4net.Layout.PatternLayout();
                layout.ConversionPattern = "%date [%-5level] %logger - %message%newline";
                layout.ActivateOptions();

                try
                {
                    roller = new PmePaieApiClient.Core.CryptedFileAppender();
                    roller.AppendToFile = true;
                    // One new file per setup, in a folder under the temp directory, named from
                    // Namespaces and the local start time. It rolls by size at 5 MB and keeps up
                    // to 10 backups; MinimalLock holds the file open only while writing.
                    roller.File = Path.Combine(Path.GetTempPath(), @"Northwind\Paie i7", Namespaces + "_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".dat");
                    roller.Layout = layout;
                    roller.MaxSizeRollBackups = 10;
                    roller.MaximumFileSize = "5MB";
                    roller.RollingStyle = log4net.Appender.RollingFileAppender.RollingMode.Size;
                    roller.StaticLogFileName = true;
                    roller.ImmediateFlush = true;
                    roller.CodeUnique = _customerId;
                    roller.Key = _key;
                    roller.Namespace = Namespaces;
                    roller.LockingModel = new log4net.Appender.FileAppender.MinimalLock();
                    roller.ActivateOptions();
                    hierarchy.Root.AddAppender(roller);
                }
                catch (Exception e)
                {
                    // Setup errors are only written to the console and are not rethrown.
                    Console.WriteLine(e.Message);
                }
            }
        }

        public static void InitLogger()
        {
            // On configure une configuration "fictive" log4net pour l'instant juste pour initier le logger
            string tempFile = Path.Combine(Path.GetTempPath(), "log4net.config");
            // log4net's logging provider is registered with an empty config file; ClearProviders
            // then removes it, so only DynamicHttpLogFilterProvider receives the host's log
            // messages.
            File.WriteAllText(tempFile, "<log4net />");
            builder.Logging.AddLog4Net(tempFile);

            builder.Logging.ClearProviders();
            builder.Logging.AddProvider(new DynamicHttpLogFilterProvider());

            log = LogManager.GetLogger(typeof(ApiClientManager));

            // On supprime cette config "fictive"
            var hierarchy = (log4net.Repository.Hierarchy.Hierarchy)LogManager.GetRepository();
            // The root appenders are dropped, and BasicConfigurator adds its default console
            // appender and marks the repository configured, which AddLogger checks.
            hierarchy.Root.RemoveAllAppenders();
            log4net.Config.BasicConfigurator.Configure();
        }

        public static TClient AddService<TClient, TImplementation>(string serviceName, Uri baseUri, IApiHelperManager manager, TimeSpan? timeout, IAsyncPolicy<HttpResponseMessage>? policy)
            where TClient : IApiHelper
            where TImplementation : ApiHelper    // ← Le type concret doit étendre ApiHelper
        {

            // Registrations go to a copy of the shared services, so the static builder keeps
            // neither this manager nor this client's handlers once the client is discarded.
            IServiceCollection services = new ServiceCollection();
            foreach (var descriptor in builder.Services)
                services.Add(descriptor);

            // On ajoute notre middleware de log
            services.AddTransient<HttpMessageLoggingHandler>();

            // The typed client is registered under serviceName with the base address and, when one
            // is given, the timeout. HttpMessageLoggingHandler sits in its handler pipeline, and
            // the optional Polly policy is added after it.
            var clientBuilder = services.AddHttpClient<IApiHelper, ApiHelper>(serviceName)
                .ConfigureHttpClient(httpClient =>
                {
                    httpClient.BaseAddress = baseUri;
                    if (timeout != null)
                        httpClient.Timeout = (TimeSpan)timeout;
                })
                .AddHttpMessageHandler<HttpMessageLoggingHandler>();

            if (policy != null)
            {
                clientBuilder.AddPolicyHandler(policy);
            }

            // Enregistrer ApiHelperManager
            services.AddScoped(_ => manager);
            // TClient resolves to TImplementation, built by this provider, which can supply
            // IHttpClientFactory and the given manager to its constructor. A new provider is built
            // on every call.
            services.AddTransient(typeof(TClient), typeof(TImplementation));

            return (TClient)services.BuildServiceProvider()
                .GetService(typeof(TClient));
        }

        public static void FlushLog()
        {
            // Does nothing unless logging is on and the appender exists; otherwise it closes,
            // rolls and reopens the file, so what was written so far forms a complete encrypted
            // file.
            if (EnableLog && (roller != null))
            {
                roller.Flush();
            }
        }
    }
}
