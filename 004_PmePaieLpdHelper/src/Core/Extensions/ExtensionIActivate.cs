/*
 * Builds the body of the activation call, which carries only the caller's activation key.
 */
using PmePaieLpdHelper.ComModels.Activate;
using PmePaieLpdHelper.Models.Activate;

namespace PmePaieLpdHelper.Core.Extensions
{
    //envoie de la clé d'ativtaion
    public static class ExtensionIActivate
    {
        public static ActivateBody Activation(this IActivate activate)
        {
            return new ActivateBody { ActivationKey = activate.activationKey };
        }
    }
}
