/*
 * Gathers the parameters of one request in the order they are added. Each APIParameter pairs a
 * kind with raw text. ApiClient later turns Path entries into URL segments and Url entries into
 * query items, keeping that order.
 */
using PmePaieApiClient.Client.COMModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace PmePaieApiClient.ApiClient
{
    [Guid("94D24D38-E8FE-4EC2-BEDB-A87D368B3AAC")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class APIParameter : IAPIParameter
    {
        public ApiParameterType Type { get; set; }
        public string Parameter { get; set; }
        public APIParameter(ApiParameterType type, string param)
        {
            Type = type;
            Parameter = param;
        }
    }

    [Guid("5DE11A42-B540-4384-9DD4-5C41594D1E6B")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class ApiParameters : IAPIParameters
    {
        private List<APIParameter> _param = new List<APIParameter>();
        public IAPIParameter[] Parameters
        {
            get
            {
                // Returns a copy, so callers cannot change the stored list through this array.
                return _param.ToArray();
            }
        }
        public void AddParameters(ApiParameterType typeparam, string param)
        {
            _param.Add(new APIParameter(typeparam, param));
        }
    }
}
