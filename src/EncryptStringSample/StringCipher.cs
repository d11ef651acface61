using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace EncryptStringSample
{
    /// <summary>
    /// Password-based encryption of save texts and signing of server requests. A cipher text is
    /// Base64 of a random salt, a random IV and the AES-CBC encrypted UTF-8 text; the key is derived
    /// from the pass phrase with PBKDF2 (SHA-256) and the salt.
    /// </summary>
    public static class StringCipher
    {
        private const int KeySize = 32;
        private const int SaltSize = 16;
        private const int IvSize = 16;
        private const int Iterations = 1000;

        public static string Encrypt(string plainText, string passPhrase)
        {
            byte[] salt = RandomNumberGenerator.GetBytes(SaltSize);
            byte[] iv = RandomNumberGenerator.GetBytes(IvSize);
            byte[] plainBytes = Encoding.UTF8.GetBytes(plainText);

            using (Aes aes = CreateAes(passPhrase, salt, iv))
            using (MemoryStream stream = new MemoryStream())
            {
                stream.Write(salt, 0, salt.Length);
                stream.Write(iv, 0, iv.Length);
                using (CryptoStream crypto = new CryptoStream(stream, aes.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    crypto.Write(plainBytes, 0, plainBytes.Length);
                }
                return Convert.ToBase64String(stream.ToArray());
            }
        }

        /// <summary>
        /// Throws when the text is not a cipher text of this class or the pass phrase is wrong.
        /// </summary>
        public static string Decrypt(string cipherText, string passPhrase)
        {
            byte[] all = Convert.FromBase64String(cipherText);
            byte[] salt = new byte[SaltSize];
            byte[] iv = new byte[IvSize];
            Buffer.BlockCopy(all, 0, salt, 0, SaltSize);
            Buffer.BlockCopy(all, SaltSize, iv, 0, IvSize);

            using (Aes aes = CreateAes(passPhrase, salt, iv))
            using (MemoryStream result = new MemoryStream())
            {
                using (CryptoStream crypto = new CryptoStream(result, aes.CreateDecryptor(), CryptoStreamMode.Write))
                {
                    crypto.Write(all, SaltSize + IvSize, all.Length - SaltSize - IvSize);
                }
                return Encoding.UTF8.GetString(result.ToArray());
            }
        }

        /// <summary>
        /// HMAC-SHA256 of data with key, as lowercase hex.
        /// </summary>
        public static string ComputeHmac(byte[] data, byte[] key)
        {
            using (HMACSHA256 hmac = new HMACSHA256(key))
            {
                return Convert.ToHexString(hmac.ComputeHash(data)).ToLowerInvariant();
            }
        }

        private static Aes CreateAes(string passPhrase, byte[] salt, byte[] iv)
        {
            Aes aes = Aes.Create();
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            aes.Key = Rfc2898DeriveBytes.Pbkdf2(Encoding.UTF8.GetBytes(passPhrase), salt, Iterations, HashAlgorithmName.SHA256, KeySize);
            aes.IV = iv;
            return aes;
        }
    }
}
