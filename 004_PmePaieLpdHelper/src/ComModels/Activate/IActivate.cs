/*
 * COM-visible input holding a single read-write activationKey string, which
 * IActivateHelper.Activation receives.
 */
using System.Runtime.InteropServices;

namespace PmePaieLpdHelper.ComModels.Activate
{
    [ComVisible(true)]
    [Guid("EFF7E2E8-A7B2-4778-9C2D-B288B4A0DD7F")]
    public interface IActivate
    {
        string activationKey { get; set; }
    }
}
