/*
 * Builds a multipart form body from the public properties of the object's runtime type. Because
 * GetType() returns the runtime type, properties declared on derived classes are included.
 * ToHttpContent walks them by reflection and adds one string part per qualifying property.
 */
using System;
using System.Net.Http;
using System.ComponentModel.DataAnnotations;
using System.Reflection;
using System.Runtime.InteropServices;
using PmePaieApiClient.Client.COMModels;

namespace PmePaieApiClient.Core.Client
{
    [ComVisible(true)]
    [Guid("81F342F3-9E4A-40C8-BE58-83A79D670C7A")]
    public class ApiMultipartDataBody : IAPIBody
    {
        public HttpContent ToHttpContent()
        {
            MultipartFormDataContent newContent = new MultipartFormDataContent();

            foreach (var prop in GetType().GetProperties())
            {
                var requiredAttribute = prop.GetCustomAttribute(typeof(RequiredAttribute));
                var displayNameAttribute = prop.GetCustomAttribute(typeof(System.ComponentModel.DisplayNameAttribute));
                // Properties lacking either [Required] or [DisplayName] are skipped. For a
                // property marked [Required, DisplayName("count")] holding 42, a part named count
                // with text 42 is added; a null value makes the ToString call throw.
                if (requiredAttribute != null && displayNameAttribute != null)
                {
                    var displayName = (displayNameAttribute as System.ComponentModel.DisplayNameAttribute).DisplayName;
                    newContent.Add(
                            new StringContent(prop.GetValue(this).ToString()),
                            displayName
                        );
                }
            }
            return newContent;
        }
    }
}
