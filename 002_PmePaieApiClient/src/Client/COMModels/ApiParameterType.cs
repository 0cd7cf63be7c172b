/*
 * COM-visible choice between two parameter kinds, Path (zero) and Url (one).
 */
using System.Runtime.InteropServices;

namespace PmePaieApiClient.Client.COMModels
{
    [ComVisible(true)]
    [Guid("817DD609-40A5-4C70-8B81-96EC2B1051E3")]
    public enum ApiParameterType
    {
        Path,
        Url
    }
}
