using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using Xunit;

// Logger's events are static: every helper and manager sees every error, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Backend.Tests
{
    /// <summary>
    /// Starts stubs/ApiStubs once on 127.0.0.1:3000 for the tests of the "stubs" collection.
    /// </summary>
    public sealed class StubsFixture : IDisposable
    {
        /// <summary>
        /// Found by walking up from the test binaries to the folder holding Backend.sln.
        /// </summary>
        public static readonly string Root = FindRoot();
        private readonly Process process;

        public StubsFixture()
        {
            // Searches every configuration under bin and keeps the most recently written build.
            string dll = Directory.GetFiles(Path.Combine(Root, "stubs", "ApiStubs", "bin"), "ApiStubs.dll", SearchOption.AllDirectories)
                .OrderByDescending(File.GetLastWriteTimeUtc).First();
            process = Process.Start(new ProcessStartInfo("dotnet", $"\"{dll}\" --urls http://127.0.0.1:3000")
            {
                UseShellExecute = false,
                WorkingDirectory = Root,
                RedirectStandardOutput = true,
            });
            // Standard output is redirected, so it is read and thrown away to stop the server from
            // blocking on a full pipe.
            process.OutputDataReceived += (s, e) => { };
            process.BeginOutputReadLine();
            // Up to 300 tries at 100 ms apart, about 30 seconds in all; the wait ends early if the
            // server exits.
            for (int i = 0; i < 300; i++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", 3000))
                        return;
                }
                catch (SocketException)
                {
                    if (process.HasExited)
                        break;
                    Thread.Sleep(100);
                }
            }
            throw new InvalidOperationException("stubs/ApiStubs did not start on 127.0.0.1:3000");
        }

        private static string FindRoot()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "Backend.sln")))
                dir = dir.Parent;
            return dir.FullName;
        }

        public void Dispose()
        {
            // Kill is skipped when the process has already ended.
            if (!process.HasExited)
                process.Kill();
        }
    }

    [CollectionDefinition("stubs")]
    public class StubsCollection : ICollectionFixture<StubsFixture>
    {
    }
}
