using PmePaieLpdHelper.Models.Token.Api;

namespace PmePaieLpdHelper.Core.Extensions
{
    //Appel de l'API pour génerer un nouveau token
    public static class ExtensionToken
    {
        public static TokenBody Token()
        {
            return null;
        }
    }
}
