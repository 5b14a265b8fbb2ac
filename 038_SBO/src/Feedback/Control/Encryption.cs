/*
 * Encrypts a string with Triple DES in CBC mode, using fixed key and IV bytes and zero padding,
 * and returns the ciphertext as uppercase hex without separators.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace SBO.Feedback.Control
{
    internal static class Encryption
    {
        internal static string Encrypt(string encode)
        {
            var key = Encoding.ASCII.GetBytes(@"REPLACE_WITH_24_CHAR_KEY");
            var iv = Encoding.ASCII.GetBytes(@"IV_8CHAR");
            var bytes = Encoding.ASCII.GetBytes(encode);

            var tdes = TripleDES.Create();
            tdes.IV = iv;
            tdes.Key = key;
            tdes.Mode = CipherMode.CBC;
            // Zero padding fills the input to a multiple of 8 bytes, so 13 input bytes give 16
            // ciphertext bytes and 32 hex characters.
            tdes.Padding = PaddingMode.Zeros;
            var encryptor = tdes.CreateEncryptor();
            var encrypted = encryptor.TransformFinalBlock(bytes, 0, bytes.Length);

            return ByteArrayToString(encrypted);
        }


        private static string ByteArrayToString(byte[] ba)
        {
            var hex = BitConverter.ToString(ba);
            return hex.Replace(@"-", "");
        }
    }
}
