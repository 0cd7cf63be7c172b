/*
 * COM-visible single request parameter: its ApiParameterType kind and its string text.
 */
using System.Runtime.InteropServices;

namespace PmePaieApiClient.Client.COMModels
{
    [ComVisible(true)]
    [Guid("C04E203C-B7DB-4307-9010-776AC7B8CCD7")]
    public interface IAPIParameter
    {
        ApiParameterType Type { get; set; }
        string Parameter { get; set; }
    }
}
