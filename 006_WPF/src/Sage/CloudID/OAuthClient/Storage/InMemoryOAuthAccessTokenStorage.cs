/*
 * Process-wide cache of access tokens kept in a concurrent dictionary, so reads and writes from
 * several threads need no lock.
 */
using System.Collections.Concurrent;

namespace Sage.CloudID.OAuthClient.Storage
{
    public class InMemoryOAuthAccessTokenStorage
    {
        private readonly ConcurrentDictionary<string, Token> _tokens = new ConcurrentDictionary<string, Token>();

        /// <summary>
        /// Joins the four parts with the unit separator character. A null partition becomes empty,
        /// so null and "" share one entry; for example ("app", "openid", "api", null) ends with an
        /// empty last part.
        /// </summary>
        internal static string Key(string clientId, string scope, string audience, string partition)
            => string.Join("\u001f", clientId, scope, audience, partition ?? "");

        public Token Read(string clientId, string scope, string audience, string partition)
            => _tokens.TryGetValue(Key(clientId, scope, audience, partition), out Token token) ? token : null;

        public void Store(string clientId, string scope, string audience, string partition, Token token)
            => _tokens[Key(clientId, scope, audience, partition)] = token;

        public void Clear(string clientId, string scope, string audience, string partition)
            => _tokens.TryRemove(Key(clientId, scope, audience, partition), out _);
    }
}
