/*
 * COM-creatable manager, registered under the CLSID that Program writes, which hands out one
 * helper for each distinct combination of environment, client id, scope and audience. Its
 * constructor and finalizer feed ComLifetimeManager, so the server process lives until every
 * manager created has been finalized.
 */
using Sage.CloudID.Helper.ComModels;
using Sage.CloudID.Helper.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Sage.CloudID.Helper
{
    [ComVisible(true)]
    [Guid("211047EF-AF05-4C8A-9E77-6906801C3A42")]
    [ClassInterface(ClassInterfaceType.None)]
    public class SageCloudIdManager : ISageCloudIdManager
    {
        private readonly List<ISageCloudIDHelper> _cloudIdHelpers = new List<ISageCloudIDHelper>();

        public SageCloudIdManager()
        {
            ComLifetimeManager.AddRef();
        }

        ~SageCloudIdManager()
        {
            ComLifetimeManager.Release();
        }

        public ISageCloudIDHelper GetCloudIdHelper(EnSageCloudIDEnvironment environement, string clientId, string scope, string audience)
        {
            // A cached helper is reused only when all four values equal the request. Otherwise a
            // new one is created and kept in the list for the manager's lifetime.
            ISageCloudIDHelper cloudIdHelper = _cloudIdHelpers.Where(helper => helper.Environment == environement
                                                                        && helper.ClientId == clientId
                                                                        && helper.Scope == scope
                                                                        && helper.Audience == audience)
                                                              .FirstOrDefault();
            if (cloudIdHelper is null)
            {
                cloudIdHelper = new SageCloudIDHelper(environement, clientId, scope, audience);
                _cloudIdHelpers.Add(cloudIdHelper);
            }
            return cloudIdHelper;
        }
    }
}
