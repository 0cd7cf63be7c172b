/*
 * Encrypts the rolling log files with AES. Each time the base appender opens a file, SetQWForFiles
 * writes a fresh random 16-byte IV in clear at its start and routes all later text through a
 * CryptoStream, so a file reads as the IV followed by ciphertext. The key is a SHA-256 hash built
 * from Key, two derived fragments and CodeUnique, so the same values are needed to read the logs
 * back.
 */
using log4net.Appender;
using log4net.Layout;
using PmePaieApiClient.Core.CustomException;
using System;
using System.Security.Cryptography;
using System.IO;
namespace PmePaieApiClient.Core
{
    /// <summary>
    /// Disposing this writer flushes the final padded block; without that step the tail of the file
    /// could not be decrypted. Errors at that point are ignored.
    /// </summary>
    class CryptoStreamWriter : StreamWriter
    {
        private readonly CryptoStream _cryptoStream;

        public CryptoStreamWriter(CryptoStream cryptoStream) : base(cryptoStream)
        {
            _cryptoStream = cryptoStream;
            AutoFlush = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    Flush();
                    _cryptoStream.FlushFinalBlock();
                }
                catch
                {
                }
            }
            base.Dispose(disposing);
        }
    }
    public class CryptedFileAppender : RollingFileAppender
    {
        public string CodeUnique = "";
        public string Key = "";
        public string Namespace = "";

        private AesCryptoServiceProvider aes;
        private ICryptoTransform cryptor;
        private CryptoStreamWriter cryptoWriter;


        private long GetK2(int intValue)
        {
            int mod = 58631;
            long raw = intValue * mod;
            return raw % 4294967295;
        }

        private string GetK3(string stringValue)
        {
            string _result = "";
            foreach (char c in stringValue)
            {
                // Shifts each character up by one code unit, e.g. "abc" becomes "bcd".
                _result += ((char)(Convert.ToUInt16(c) + 1)).ToString();
            }
            return _result;
        }

        public void Flush()
        {
            // Closing the writer completes the encrypted file; the file is then rolled and a new
            // one opened, which gets a new IV and uses the current Key and CodeUnique.
            CloseFile();
            RollOverRenameFiles(File);
            SafeOpenFile(File, false);
        }

        private byte[] GetKey()
        {
            using (var sha256 = SHA256.Create())
            {
                string K = "";
                try
                {
                    K = Key + GetK2(58612).ToString("X8") + GetK3("KEY_FRAGMENT_PLACEHOLDER");
                    // SHA-256 yields 32 bytes, so the AES key is 256 bits.
                    return sha256.ComputeHash(System.Text.Encoding.UTF8.GetBytes(K + CodeUnique));
                }
                finally
                {
                    // On écrase le buffer temporaire
                    K = "#-#-#-#-#-#-#-#-#-#-#-#-#-#-#-#-";
                }
            }
        }

        protected override void SetQWForFiles(Stream fileStream)
        {

            byte[] ivBytes = new byte[16];

            using (var rng = new RNGCryptoServiceProvider())
            {
                rng.GetBytes(ivBytes);
            }

            // The provider of the previous file is released before the next one replaces it.
            aes?.Dispose();
            aes = new AesCryptoServiceProvider
            {
                Key = GetKey(),
                IV = ivBytes
            };

            fileStream.Write(ivBytes, 0, ivBytes.Length);

            cryptor = aes.CreateEncryptor(aes.Key, ivBytes);
            var cryptoStream = new CryptoStream(fileStream, cryptor, CryptoStreamMode.Write);
            cryptoWriter = new CryptoStreamWriter(cryptoStream);
            cryptoWriter.AutoFlush = true;
            base.SetQWForFiles(cryptoWriter);
        }
    }
}
