/*
 * Builds a multipart request body from the file on disk named by filename.
 */
using System.Net.Http;
using System.IO;
using System.Runtime.InteropServices;
using PmePaieApiClient.Client.COMModels;

namespace PmePaieApiClient.Core.Client
{
    [ComVisible(true)]
    [Guid("B38A3762-6FEC-45CD-A9E8-FBC52C659531")]
    public class ApiBinaryBody : IAPIBody
    {
        public string filename { get; set; }

        /// <summary>
        /// The file is read in full only when this runs, so a missing file throws here; its bytes
        /// form the single part.
        /// </summary>
        public HttpContent ToHttpContent()
        {
            return new MultipartContent()
            {
                new ByteArrayContent(File.ReadAllBytes(filename))
            };
        }
    }
}
