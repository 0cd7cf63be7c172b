/*
 * COM contract whose GetDeclarationStatusesInfo takes an array of IdDsn strings and returns one
 * IDeclarationBilan. Unlike the other helpers, it does not extend IApiHelper.
 */
using System;
using System.Runtime.InteropServices;

namespace PmePaieEdiHelper.ComModels.EdiPortalServicesHelper
{
    [ComVisible(true)]
    [Guid("4A8A6146-86D9-4742-9ECC-B634477A43C2")]
    public interface IEdiPortalServicesHelper
    {
        IDeclarationBilan GetDeclarationStatusesInfo(string[] IdDsn);

        string LastErrorMessage { get; }
        int LastHttpErrorCode { get; }
    }
}
