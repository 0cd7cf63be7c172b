/*
 * JSON request body for the employee check, adding nothing to ApiJsonBody.
 */
using PmePaieApiClient.ApiClient;
using System;

namespace PmePaieLpdHelper.Models.ControleSalarie
{
    [Serializable]
    public class ControleSalarieBody : ApiJsonBody
    {
    }
}
