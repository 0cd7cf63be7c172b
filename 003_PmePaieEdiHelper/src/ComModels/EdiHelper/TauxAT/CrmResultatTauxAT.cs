/*
 * Result state of a TauxAT ticket, written as "disponible" or "nonRestitue" through EnumMember; by
 * member order, Disponible is 0 and NonRestitue is 1.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace PmePaieEdiHelper.ComModels.EdiHelper.TauxAT
{
    [ComVisible(true)]
    [Guid("4CE2BF98-6830-4560-B55E-CC3F0C99821D")]
    public enum CrmResultatTauxAT
    {
        [EnumMember(Value = "disponible")]
        Disponible,

        [EnumMember(Value = "nonRestitue")]
        NonRestitue
    }
}
