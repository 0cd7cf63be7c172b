/*
 * One employee record with read-write identity and contact fields, carried in
 * ISalariecompagnies.salarieItems.
 */
using PmePaieApiClient.Helper.COMModels;
using System.Runtime.InteropServices;

namespace PmePaieLpdHelper.ComModels.Salarie
{
    [ComVisible(true)]
    [Guid("7439BCD3-4746-450F-818E-F47974BBA00C")]
    public interface ISalarieItem
    {
        string identifier { get; set; }

        string title { get; set; }

        string firstName { get; set; }

        string lastName { get; set; }

        string address1 { get; set; }

        /// <summary>
        /// Unlike the other address fields, address2 is typed object, so COM callers may pass any
        /// variant value here.
        /// </summary>
        object address2 { get; set; }

        string zipcode { get; set; }

        string city { get; set; }

        string country { get; set; }

        string email { get; set; }

        string phone { get; set; }

        bool active { get; set; }

        /// <summary>
        /// A plain string; LpdModeEnvoi lists DIGIPOSTE, MAILEVA and PRINT, but nothing here limits
        /// the value to those.
        /// </summary>
        string sendingMode { get; set; }

    }
}
