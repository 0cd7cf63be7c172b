/*
 * COM-visible contract turning a raw result string into a caller-chosen type T.
 */
using System.Runtime.InteropServices;

namespace PmePaieApiClient.Client.COMModels
{
    [ComVisible(true)]
    [Guid("47D7D38F-4DC9-43B7-90E3-AB086E63F4DF")]
    public interface IAPIResultFormater
    {
        T FormatResult<T>(string result);
    }
}
