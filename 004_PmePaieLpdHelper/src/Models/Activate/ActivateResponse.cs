/*
 * Serializable activation response with a private API key and token.
 */
using System;

namespace PmePaieLpdHelper.Models.Activate
{
    [Serializable]
    public class ActivateResponse
    {
        private string apiKey { get; }
        private string token { get; }
    }
}
