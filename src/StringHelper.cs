using System;
using System.Security.Cryptography;
using System.Text;

namespace Obsalin.Scrap.Common
{
    public static class StringHelper
    {
        /// <summary>The last <paramref name="length"/> characters, or the whole text when it is shorter.</summary>
        public static string Right(this string text, int length)
        {
            return text.Length <= length ? text : text.Substring(text.Length - length);
        }

        /// <summary>The first <paramref name="length"/> characters, or the whole text when it is shorter.</summary>
        public static string Left(this string text, int length)
        {
            return text.Length <= length ? text : text.Substring(0, length);
        }

        /// <summary>The text between the first <paramref name="start"/> and the next <paramref name="end"/>, or "" when either is missing.</summary>
        public static string GetBetween(this string text, string start, string end)
        {
            var from = text.IndexOf(start, StringComparison.Ordinal);
            if (from < 0) return "";
            from += start.Length;
            var to = text.IndexOf(end, from, StringComparison.Ordinal);
            return to < 0 ? "" : text.Substring(from, to - from);
        }

        public static string[] Split(this string text, string separator, StringSplitOptions options)
        {
            return text.Split(new[] { separator }, options);
        }

        /// <summary>Encrypts with the RSA key pair that this machine keeps under the name <paramref name="key"/> (made on first use).</summary>
        public static string EncryptRSA(this string text, string key)
        {
            using (var rsa = KeyPair(key))
            {
                return Convert.ToBase64String(rsa.Encrypt(Encoding.UTF8.GetBytes(text), true));
            }
        }

        public static string DecryptRSA(this string text, string key)
        {
            using (var rsa = KeyPair(key))
            {
                return Encoding.UTF8.GetString(rsa.Decrypt(Convert.FromBase64String(text), true));
            }
        }

        private static RSACryptoServiceProvider KeyPair(string key)
        {
            var name = string.IsNullOrEmpty(key) ? "Obsalin" : key;
            return new RSACryptoServiceProvider(2048, new CspParameters { KeyContainerName = name }) { PersistKeyInCsp = true };
        }
    }
}
