using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Elderix.Utilities
{
    /// <summary>
    /// Encrypts texts that a program stores, such as saved passwords, with a key of its own.
    /// AES-256; the key is stretched with PBKDF2 over a random salt that is kept in front of the
    /// cipher text, so the same text encrypts differently each time.
    /// </summary>
    public static class EncryptionHelper
    {
        private const int SaltLength = 16;
        private const int Iterations = 10000;

        /// <summary>Returns the text encrypted with the key, as Base64.</summary>
        public static string Encrypt(this string clearText, string key)
        {
            var salt = new byte[SaltLength];
            using (var random = RandomNumberGenerator.Create())
                random.GetBytes(salt);

            byte[] plain = Encoding.UTF8.GetBytes(clearText);
            using (var aes = CreateAes(key, salt))
            using (var encryptor = aes.CreateEncryptor())
                return Convert.ToBase64String(salt.Concat(encryptor.TransformFinalBlock(plain, 0, plain.Length)).ToArray());
        }

        /// <summary>
        /// Reverses Encrypt. Text that is not Base64 throws FormatException; a wrong key or
        /// damaged text throws CryptographicException.
        /// </summary>
        public static string Decrypt(this string encryptedText, string key)
        {
            byte[] data = Convert.FromBase64String(encryptedText);
            if (data.Length <= SaltLength)
                throw new CryptographicException("The encrypted text is too short.");

            using (var aes = CreateAes(key, data.Take(SaltLength).ToArray()))
            using (var decryptor = aes.CreateDecryptor())
                return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, SaltLength, data.Length - SaltLength));
        }

        private static Aes CreateAes(string key, byte[] salt)
        {
            var aes = Aes.Create();
            using (var derived = new Rfc2898DeriveBytes(key, salt, Iterations))
            {
                aes.Key = derived.GetBytes(32);
                aes.IV = derived.GetBytes(16);
            }
            return aes;
        }
    }
}
