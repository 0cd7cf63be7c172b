/*
 * Progress state of an ITauxAtResultResponse, written as "running" or "done" through EnumMember;
 * Running is 0 and Done is 1.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace PmePaieEdiHelper.ComModels.EdiHelper.TauxAT
{
    [ComVisible(true)]
    [Guid("3B92F259-C767-4D80-B363-0760C18F638D")]
    public enum ResultStatusTauxAT
    {
        [EnumMember(Value = "running")]
        Running,
        [EnumMember(Value = "done")]
        Done
    }
}
