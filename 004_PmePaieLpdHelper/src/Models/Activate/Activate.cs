using System;

namespace PmePaieLpdHelper.Models.Activate
{
    [Serializable]
    public class Activate
    {
        /// <summary>
        /// No setter, so the value is never assigned and stays null.
        /// </summary>
        public string activationKey { get; }
    }
}
