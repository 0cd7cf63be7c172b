/*
 * Computes MD5 digests with one lazily created MD5 instance per thread and renders them either as
 * lowercase hex of the system default encoding's bytes or as Base64 of the UTF-8 bytes.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Sage.CloudID.Helper.Core
{
    class MD5Helper
    {
        [ThreadStatic]
        private static MD5 _md5;

        private static string AsHex(byte[] hash)
        {
            var sb = new StringBuilder(hash.Length * 2);
            var chars = "0123456789abcdef";

            // Each byte yields two digits, high nibble first: 0xAB (171) gives 171/16 = 10 → 'a'
            // and 171%16 = 11 → 'b', so a 16-byte digest becomes 32 characters.
            for (int i = 0; i < hash.Length; i++)
            {
                sb.Append(chars[hash[i] / 16]);
                sb.Append(chars[hash[i] % 16]);
            }

            return sb.ToString();
        }

        public static string HexEncode(string s)
        {
            return AsHex(ComputeHash(System.Text.Encoding.Default.GetBytes(s)));
        }

        public static string GetSignature(string s)
        {
            return Convert.ToBase64String(ComputeHash(System.Text.Encoding.UTF8.GetBytes(s)));
        }

        public static byte[] ComputeHash(byte[] bytes)
        {
            // .net MD5 is not thread safe
            _md5 = _md5 == null ? MD5.Create() : _md5;
            return _md5.ComputeHash(bytes);
        }
    }
}
