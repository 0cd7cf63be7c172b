/*
 * COM-visible parameter list exposed as an array, with AddParameters taking a kind and a string
 * per entry.
 */
using System.Runtime.InteropServices;

namespace PmePaieApiClient.Client.COMModels
{
    [ComVisible(true)]
    [Guid("D643A4CA-8F98-4A03-BB96-3950E94087F6")]
    public interface IAPIParameters
    {
        IAPIParameter[] Parameters { get; }
        void AddParameters(ApiParameterType typeparam, string param);
    }
}
