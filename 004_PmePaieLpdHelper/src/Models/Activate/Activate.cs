using PmePaieLpdHelper.ComModels.Activate;
using System;
using System.Runtime.InteropServices;

namespace PmePaieLpdHelper.Models.Activate
{
    [Serializable]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class Activate : IActivate
    {
        /// <summary>
        /// Activation key given with the subscription.
        /// </summary>
        public string activationKey { get; set; }
    }
}
