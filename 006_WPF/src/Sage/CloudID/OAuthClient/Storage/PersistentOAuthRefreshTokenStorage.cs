/*
 * Persists refresh tokens as plain text lines in one file so they survive restarts, using the same
 * four-part key as the access-token cache. Each call reads the whole file; Store and Clear then
 * rewrite it in full, all under one lock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;

namespace Sage.CloudID.OAuthClient.Storage
{
    /// <summary>
    /// Holds the raw token as a SecureString; it is turned back into a string only when it is
    /// written to the file or sent.
    /// </summary>
    public class RefreshToken
    {
        public System.Security.SecureString RawToken { get; }

        public RefreshToken(string rawToken)
        {
            RawToken = rawToken.ToSecureString();
        }
    }

    /// <summary>
    /// Keeps the refresh tokens in the file "refreshtokens" of the given folder, or of the library's own folder under
    /// local application data, one "key TAB token" line each, so that a session outlives the process.
    /// </summary>
    public class PersistentOAuthRefreshTokenStorage
    {
        /// <summary>
        /// Static, so every instance in the process shares it, even instances that point at
        /// different files. It has no effect across processes.
        /// </summary>
        private static readonly object _lock = new object();
        private readonly string _file;

        /// <summary>
        /// IsolatedStorageScope.None, the scope the callers pass, keeps the plain file.
        /// </summary>
        public PersistentOAuthRefreshTokenStorage(string storageLocation, IsolatedStorageScope isolatedStorageScope)
        {
            // A null location selects the fixed folder under local application data.
            _file = Path.Combine(storageLocation ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "examplecorp", "sci"), "refreshtokens");
        }

        public RefreshToken Read(string clientId, string scope, string audience, string partition)
        {
            lock (_lock)
                return Load().TryGetValue(InMemoryOAuthAccessTokenStorage.Key(clientId, scope, audience, partition), out string token) ? new RefreshToken(token) : null;
        }

        public void Store(string clientId, string scope, string audience, string partition, RefreshToken token)
        {
            lock (_lock)
            {
                var tokens = Load();
                tokens[InMemoryOAuthAccessTokenStorage.Key(clientId, scope, audience, partition)] = token.RawToken.FromSecureString();
                Save(tokens);
            }
        }

        public void Clear(string clientId, string scope, string audience, string partition)
        {
            lock (_lock)
            {
                var tokens = Load();
                // The file is rewritten only when the key was present.
                if (tokens.Remove(InMemoryOAuthAccessTokenStorage.Key(clientId, scope, audience, partition)))
                    Save(tokens);
            }
        }

        /// <summary>
        /// Each line is split at tabs: the part before the first tab is the key and the next part
        /// is the token. A missing file reads as empty.
        /// </summary>
        private Dictionary<string, string> Load()
        {
            return File.Exists(_file)
                ? File.ReadAllLines(_file).Select(line => line.Split('\t')).ToDictionary(parts => parts[0], parts => parts[1])
                : new Dictionary<string, string>();
        }

        private void Save(Dictionary<string, string> tokens)
        {
            // Creates the folder on the first save; the whole file is then replaced with the
            // current entries.
            Directory.CreateDirectory(Path.GetDirectoryName(_file));
            File.WriteAllLines(_file, tokens.Select(pair => pair.Key + "\t" + pair.Value));
        }
    }
}
