using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Diagnostics;

namespace Sage.EdiPostFront
{
    /// <summary>
    /// Ensures .NET runtime is properly initialized for Edi-PostFront
    /// Must be called from the first routine executed by Edi-PostFront
    /// </summary>
    internal static class RuntimeInitializer
    {
        /// <summary>
        /// Directory holding the assembly that declares EdiPostFront. It is set before the
        /// AssemblyResolve handler is attached, so the handler never sees it null.
        /// </summary>
        private static string AssemblyDirectory;

        /// <summary>
        /// Force ServicePointManager initialization
        /// </summary>
        public static void EnsureInitialized()
        {
            // Force static constructor ordering
            return;
        }

        /// <summary>
        /// Static constructor ensures initialization happens before any other code
        /// </summary>
        static RuntimeInitializer()
        {
            // Assembly resolution is set up first so that later loads in this process can find
            // dependencies in the DLL directory.
            ConfigureAssemblyResolution();
            ConfigureNetworkDefaults();
        }

        /// <summary>
        /// Configure assembly resolution to load from DLL directory
        /// </summary>
        private static void ConfigureAssemblyResolution()
        {
            // Store the DLL location
            AssemblyDirectory = Path.GetDirectoryName(typeof(EdiPostFront).Assembly.Location);

            // Pre-load all dependency assemblies
            PreloadLocalAssemblies();

            // Use AssemblyResolve for any assemblies not already loaded
            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;
        }

        /// <summary>
        /// Pre-load all assemblies referenced by PriroVex
        /// </summary>
        private static void PreloadLocalAssemblies()
        {
            // Get all assemblies referenced by this assembly
            var thisAssembly = typeof(EdiPostFront).Assembly;

            // Loads each direct reference once at start-up. A failure is only traced, so a missing
            // dependency shows up later, through the resolve handler or a load error at first use.
            foreach (var assemblyName in thisAssembly.GetReferencedAssemblies())
            {
                try
                {
                    Assembly.Load(assemblyName);
                    Trace.WriteLine($"Preloaded: {assemblyName.FullName}");
                }
                catch (Exception ex)
                {
                    Trace.WriteLine($"Failed preload: {assemblyName.FullName} ({ex.Message})");
                }
            }
        }

        /// <summary>
        /// Returns null whenever it cannot help, so the runtime moves on to other resolvers or its
        /// own failure.
        /// </summary>
        private static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            if (string.IsNullOrEmpty(args.Name))
                return null;

            // Extract simple name (before first comma)
            var commaIndex = args.Name.IndexOf(',');
            var simpleName = commaIndex > 0 ? args.Name.Substring(0, commaIndex) : args.Name;

            // Skip resource assemblies
            if (simpleName.EndsWith(".resources", StringComparison.OrdinalIgnoreCase))
                return null;

            // Skip mscorlib
            if (simpleName.Equals("mscorlib", StringComparison.OrdinalIgnoreCase))
                return null;

            // Check if the assembly file exists in our DLL directory
            var assemblyPath = Path.Combine(AssemblyDirectory, $"{simpleName}.dll");
            var exists = File.Exists(assemblyPath);

            // For framework assemblies NOT physically present, let the runtime handle it
            if (!exists && IsSystemAssembly(simpleName))
            {
                // A framework name goes to the runtime only when no copy sits beside this
                // assembly. A local copy is still loaded from the DLL directory.
                return null; // Let the runtime load it from GAC / shared framework
            }

            // Now try to load from the local directory
            try
            {
                // First check if it's already loaded in the AppDomain
                foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    // Each assembly has its own try, so one whose GetName throws does not stop the
                    // scan.
                    try
                    {
                        if (assembly.GetName().Name.Equals(simpleName, StringComparison.OrdinalIgnoreCase))
                        {
                            return assembly;
                        }
                    }
                    catch
                    {
                    }
                }

                // Try to load from file
                if (exists)
                {
                    // LoadFile binds this exact path without probing.
                    return Assembly.LoadFile(assemblyPath);
                }
            }
            catch (Exception)
            {
            }

            // Silently return null - let runtime try other resolvers
            return null;
        }

        private static bool IsSystemAssembly(string name)
        {
            // "System" needs its own exact match because the "System." prefix includes the dot.
            return name.StartsWith("System.", StringComparison.OrdinalIgnoreCase) ||
                   name.StartsWith("Microsoft.", StringComparison.OrdinalIgnoreCase) ||
                   name.StartsWith("netstandard", StringComparison.OrdinalIgnoreCase) ||
                   name.Equals("System", StringComparison.OrdinalIgnoreCase) ||
                   name.Equals("WindowsBase", StringComparison.OrdinalIgnoreCase) ||
                   name.Equals("PresentationCore", StringComparison.OrdinalIgnoreCase) ||
                   name.Equals("PresentationFramework", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Configure HTTP/Network defaults early
        /// </summary>
        private static void ConfigureNetworkDefaults()
        {
            // Configure ServicePointManager early
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12 |
                                                   SecurityProtocolType.Tls13;

            // Use default system proxy
            if (WebRequest.DefaultWebProxy == null)
            {
                // Applies only when no default proxy exists. The system proxy then authenticates
                // with the current user's Windows credentials.
                WebRequest.DefaultWebProxy = WebRequest.GetSystemWebProxy();
                WebRequest.DefaultWebProxy.Credentials = CredentialCache.DefaultCredentials;
            }

            // Log that defaults are configured
            System.Diagnostics.Trace.WriteLine($"Network configured: TLS={ServicePointManager.SecurityProtocol}");
        }
    }
}
