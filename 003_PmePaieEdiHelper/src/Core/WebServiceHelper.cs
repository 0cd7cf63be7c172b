/*
 * Turns the raw text a web service returns into the requested type. Nullable booleans and strings
 * are converted directly, anything else is deserialized from JSON, and a failed deserialization
 * yields the type's default.
 */
using System;
using System.Web.Script.Serialization;

namespace PmePaieEdiHelper.Core
{
    static class WebServiceHelper
    {
        public static T ConvertWebServiceResult<T>(string result)
        {
            var jsSerializer = new JavaScriptSerializer();

            // Since we do a GET request, web service return nothing instead on null
            if (typeof(T) == typeof(bool?))
            {
                // The comparison is case-sensitive against "True" and "False", so "true", an empty
                // body or any other text gives null rather than throwing.
                if (result != true.ToString() && result != false.ToString())
                    return default;

                // Get nullable underlying type => bool
                var conversion = Nullable.GetUnderlyingType (typeof (T)) ?? typeof (T);

                return (T) Convert.ChangeType(result, conversion);
            }
            if (typeof(T) == typeof(string))
            {
                var conversion = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);

                return (T)Convert.ChangeType(result, conversion);
            }

            try
            {
                return jsSerializer.Deserialize<T>(result);
            }
            catch
            {
                return default;
            }
        }
    }
}
