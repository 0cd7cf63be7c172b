/*
 * COM-facing activation result with settable API key and token strings.
 */
using PmePaieLpdHelper.ComModels.Activate;

namespace PmePaieLpdHelper.Models.Activate.Com
{
    public class ActivateResponse : IActivateResponse
    {
        public string apiKey { get; set; }

        public string token { get; set; }
    }
}
