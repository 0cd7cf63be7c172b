/*
 * Compression kinds a TauxAT result ticket can report, written as "none", "deflate" or "gzip"
 * through EnumMember; as integers, None is 0, Deflate 1 and Gzip 2.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace PmePaieEdiHelper.ComModels.EdiHelper.TauxAT
{
    [ComVisible(true)]
    [Guid("B4C961C4-0353-4C55-83BA-6A2E0CC5CC80")]
    public enum CrmCompressionTauxAT
    {
        [EnumMember(Value = "none")]
        None,

        [EnumMember(Value = "deflate")]
        Deflate,

        [EnumMember(Value = "gzip")]
        Gzip
    }
}
