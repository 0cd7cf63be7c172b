/*
 * Lists target environments as a COM-visible enum whose values follow declaration order, Dev being
 * zero and Sandbox seven.
 */
using System.Runtime.InteropServices;

namespace PmePaieApiClient.COMModels
{
    [ComVisible(true)]
    [Guid("63462A26-8B94-410B-AB5B-23ABC6C4F1F8")]
    public enum EnEnvironement
    {
        Dev,
        PreProd,
        Prod,
        Qa,
        Test,
        Mock,
        Local,
        Sandbox
    };
}
