/*
 * String extensions that hash UTF-8 text and return hexadecimal strings through
 * StringUtility.ToHexString: MD5 through one shared provider, and HMAC-SHA256 or HMAC-SHA1 keyed
 * with the ASCII bytes of a secret.
 */
using System.Text;
using System.Security.Cryptography;

using UnityEngine;

namespace EVDAFEN
{
    public static class HashUtility
    {
        /// <summary>
        /// Created once when the class is first used and reused by every MD5 call.
        /// </summary>
        private static MD5 _md5Provider = new MD5CryptoServiceProvider();

        public static string MD5Sum(this string pStringToHash)
        {
            return StringUtility.ToHexString(MD5SumBytes(pStringToHash));
        }

        public static byte[] MD5SumBytes(this string pStringToHash)
        {
            return _md5Provider.ComputeHash(System.Text.Encoding.UTF8.GetBytes(pStringToHash));
        }

        public static string HMACSHA256(this string pStringToHash, string pSecret)
        {
            // A new HMAC object is created per call and disposed by the using block; the secret is
            // encoded as ASCII, so any non-ASCII character in it becomes a question mark byte.
            using (var hmac = new HMACSHA256(System.Text.Encoding.ASCII.GetBytes(pSecret))) {
                var bytes = System.Text.Encoding.UTF8.GetBytes(pStringToHash);
                if (bytes != null) {
                    return StringUtility.ToHexString(hmac.ComputeHash(bytes));
                } else {
                    Debug.LogError("UTF8.GetBytes returned null");
                    return string.Empty;
                }
            }
        }

        public static string HMACSHA1(this string pStringToHash, string pSecret)
        {
            using (var hmac = new HMACSHA1(System.Text.Encoding.ASCII.GetBytes(pSecret))) {
                var bytes = System.Text.Encoding.UTF8.GetBytes(pStringToHash);
                if (bytes != null) {
                    return StringUtility.ToHexString(hmac.ComputeHash(bytes));
                } else {
                    Debug.LogError("UTF8.GetBytes returned null");
                    return string.Empty;
                }
            }
        }
    }
}
