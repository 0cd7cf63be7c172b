/*
 * Two-state status enum exposed to COM. EnumMember maps its members to the text "OK" and "KO"; as
 * integers, OK is 0 and KO is 1.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace PmePaieEdiHelper.ComModels.EdiHelper.Bpij
{
    [ComVisible(true)]
    [Guid("F77C5BF0-4579-481A-A91F-4A977C9D56F2")]
    public enum BpijDeclareStatus
    {
        [EnumMember(Value = "OK")]
        OK,
        [EnumMember(Value = "KO")]
        KO
    }
}
