/*
 * Pairs an in-memory access token store with a persistent refresh token store. An empty storage
 * location is passed on as null, with isolated storage scope None.
 */
using Sage.CloudID.OAuthClient.Storage;
using System.IO.IsolatedStorage;

namespace Sage.CloudID.Helper.Storage
{
    public class TokenStorage
    {
        public InMemoryOAuthAccessTokenStorage AccessTokenStorage { get; }
        
        public PersistentOAuthRefreshTokenStorage RefreshTokenStorage { get; }

        public TokenStorage(string storageLocation)
        {
            AccessTokenStorage = new InMemoryOAuthAccessTokenStorage();
            RefreshTokenStorage = new PersistentOAuthRefreshTokenStorage(string.IsNullOrEmpty(storageLocation) ? null : storageLocation, isolatedStorageScope: IsolatedStorageScope.None);
        }
    }
}
