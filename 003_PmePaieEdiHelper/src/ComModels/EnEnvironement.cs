/*
 * Target environments passed to both manager factories. With no explicit values, Dev is 0, PreProd
 * 1, Prod 2 and Qa 3, so reordering them changes the integers COM callers send.
 */
using System;
using System.Runtime.InteropServices;

namespace PmePaieEdiHelper.ComModels
{
    [ComVisible(true)]
    [Guid("63462A26-8B94-410B-AB5B-23ABC6C4F1F8")]
    public enum EnEnvironement
    {
        Dev,
        PreProd,
        Prod,
        Qa
    }
}
