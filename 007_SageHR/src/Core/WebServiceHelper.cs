/*
 * Turns the body text of a web service answer into T. The types bool? and string are handled by
 * hand, and every other type goes through JavaScriptSerializer.
 */
using System;
using System.Web.Script.Serialization;

namespace Sage.HR.Core
{
    static class WebServiceHelper
    {
        public static T ConvertWebServiceResult<T>(string result)
        {
            var jsSerializer = new JavaScriptSerializer();

            // Since we do a GET request, web service return nothing instead on null
            if (typeof(T) == typeof(bool?))
            {
                // Only the exact texts of true.ToString() and false.ToString(), True and False,
                // convert; anything else, empty text included, gives null.
                if (result != true.ToString() && result != false.ToString())
                    return default;

                var conversion = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);

                return (T)Convert.ChangeType(result, conversion);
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
                // Any parse failure yields default(T), for example 0 for int when the text is abc.
                return default;
            }
        }
    }
}
