using System;
using System.Web.Script.Serialization;

namespace PmePaieLpdHelper.Core {
    static class WebServiceHelper {

        //recuperer les valeurs de l api
        public static T ConvertWebServiceResult<T>(string result) {
            JavaScriptSerializer serialize = new JavaScriptSerializer();

            // convertion du type bool  old php to old .net
            if (typeof(T) == typeof(bool?))
            {
                // Only the exact strings "True" or "False" become a bool. Any other casing or
                // value gives null.
                if (result != bool.TrueString && result != bool.FalseString) return default(T);
                Type t = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
                return (T)Convert.ChangeType(result, t);
            }
            // convertion du type string  old php to old .net
            else if (typeof(T) == typeof(string))
            {
                Type t = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
                // A string passes through unchanged, and a null result stays null.
                return (T)Convert.ChangeType(result, t);
            }
            // convertion d'autres type
            else {
                try {
                    return serialize.Deserialize<T>(result);
                } catch {
                    // Any deserialisation failure returns default(T), which is null for reference
                    // types. Callers that then read fields throw, and their general catch handles
                    // it.
                    return default(T);
                }
            }
        }
    }
}
