using Sage.Edi.Declarations.Data.Common;
using Sage.EdiPostFront;
using System;
using System.IO;

namespace ComClient
{
    /// <summary>
    /// Plays the host program of Edi-PostFront, in the default environment of
    /// EdiPostFront.ExtraSettings.json (the local stand-in):
    ///   ComClient EdiPostFront post FILE CUSTOMER      posts the declaration file FILE of CUSTOMER
    ///   ComClient EdiPostFront isauthorized CUSTOMER   checks that CUSTOMER may send Dsn fluxes
    /// It calls the Online forms, as a host that has already signed in: the other forms open the
    /// sign-in window, which needs Windows.
    /// </summary>
    static class EdiPostFrontClient
    {
        // Kept for the whole run, with the sign-in manager it holds.
        static EdiPostFront front;

        public static int Run(string job, string[] values)
        {
            front = new EdiPostFront("edipostfront", "edi", "edifront");
            switch (job.ToLowerInvariant())
            {
                case "post":
                    front.Manager.CustomerCode = values[1];
                    Console.WriteLine("IdEnvoi: " + front.PostAzureHelper.PostOnline(TypeFlux.Dsn, new Flux(), File.ReadAllText(values[0])));
                    break;
                case "isauthorized":
                    Console.WriteLine("IsAuthorized: " + front.PostAzureHelper.IsAuthorizedOnline(TypeFlux.Dsn, values[0]));
                    break;
                default:
                    Console.WriteLine("jobs: post FILE CUSTOMER, isauthorized CUSTOMER");
                    return 1;
            }
            Console.WriteLine("LastErrorMessage: " + front.Manager.LastErrorMessage);
            Console.WriteLine("LastException: " + front.Manager.LastException?.Message);
            return string.IsNullOrEmpty(front.Manager.LastErrorMessage) ? 0 : 1;
        }
    }
}
