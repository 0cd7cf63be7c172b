/*
 * Payslip upload types: Bulletins carries read-only content and filename, and BulletinsBody loads
 * a file from disk as base64 content for a multipart request.
 */
using PmePaieApiClient.Core.Client;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.IO;

namespace PmePaieLpdHelper.Models.Bulletins
{
    [Serializable]
    public class Bulletins
    {
        public string content { get; }
        public string filename { get; }
    }

    [Serializable]
    public class BulletinsBody : ApiMultipartDataBody
    {
        [Required]
        [DisplayName("content")]
        public string Content { get; set; }

        [Required]
        [DisplayName("filename")]
        public string Filename { get; set; }

        /// <summary>
        /// afilename is the path opened for reading and aNamefile becomes Filename; a missing path
        /// makes FileMode.Open throw before Content is set.
        /// </summary>
        public BulletinsBody(string  afilename, string aNamefile )
        {
            this.Filename = aNamefile;
            using (FileStream fs = new FileStream(afilename, FileMode.Open, FileAccess.Read))
            {
                
                byte[] filebytes = new byte[fs.Length];
                // A single Read may return fewer bytes than asked, so it is repeated until the file is read.
                for (int lu = 0, n; lu < filebytes.Length && (n = fs.Read(filebytes, lu, filebytes.Length - lu)) > 0; lu += n) { }
                // Example: a 3-byte file gives 4 base64 characters; an empty file gives an empty
                // string.
                Content= Convert.ToBase64String(filebytes);
            }
           
        }
    }
}
