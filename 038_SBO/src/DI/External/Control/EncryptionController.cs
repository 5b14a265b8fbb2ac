using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace SBO.DI.External.Control
{
    /// <summary>
    /// Encrypts a stored password with a key derived from a password, the scheme
    /// DatabaseInformationController uses for the database credentials (Rijndael, Base64 text).
    /// </summary>
    internal static class EncryptionController
    {
        private static readonly byte[] Salt = Encoding.ASCII.GetBytes("SBO.DI.External");

        public static string Encrypt(string clearText, string password)
        {
            return Convert.ToBase64String(Transform(Encoding.Unicode.GetBytes(clearText), password, true));
        }

        /// <summary>
        /// Text that was not made by Encrypt with the same password throws.
        /// </summary>
        public static string Decrypt(string cipherText, string password)
        {
            return Encoding.Unicode.GetString(Transform(Convert.FromBase64String(cipherText), password, false));
        }

        private static byte[] Transform(byte[] data, string password, bool encrypt)
        {
            var pdb = new PasswordDeriveBytes(password, Salt);
            var alg = Rijndael.Create();
            alg.Key = pdb.GetBytes(32);
            alg.IV = pdb.GetBytes(16);

            var memoryStream = new MemoryStream();
            var cs = new CryptoStream(memoryStream, encrypt ? alg.CreateEncryptor() : alg.CreateDecryptor(), CryptoStreamMode.Write);
            cs.Write(data, 0, data.Length);
            cs.Close();
            return memoryStream.ToArray();
        }
    }
}
