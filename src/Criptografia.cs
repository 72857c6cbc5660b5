/*
 * Converts text to and from Base64 that holds a 16-byte IV followed by AES cipher text. Both
 * methods derive the same key, so output from EncryptPassword is read back only by
 * DecryptPassword.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Replic.COMP
{
    /// <summary>
    /// Encrypts the command text kept in COMANDOS with AES, written as Base64: a random IV
    /// followed by the cipher text.
    /// </summary>
    public static class Criptografia
    {
        /// <summary>
        /// SHA-256 yields 32 bytes, so the AES key is 256 bits.
        /// </summary>
        static readonly byte[] Chave = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes("Replic.COMP"));

        public static string EncryptPassword(string Texto)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = Chave;
                byte[] Dados = Encoding.UTF8.GetBytes(Texto);
                byte[] Cifrado = aes.CreateEncryptor().TransformFinalBlock(Dados, 0, Dados.Length);
                // Aes.Create makes a fresh random IV, so equal texts encrypt differently. A 5-byte
                // text pads to one 16-byte block, which gives 16 + 16 = 32 bytes, or 44 Base64
                // characters.
                return Convert.ToBase64String(aes.IV.Concat(Cifrado).ToArray());
            }
        }

        public static string DecryptPassword(string Texto)
        {
            byte[] Dados = Convert.FromBase64String(Texto);
            using (Aes aes = Aes.Create())
            {
                aes.Key = Chave;
                // The first 16 bytes are the IV and the rest is the cipher text, the layout that
                // EncryptPassword writes.
                aes.IV = Dados.Take(16).ToArray();
                return Encoding.UTF8.GetString(aes.CreateDecryptor().TransformFinalBlock(Dados, 16, Dados.Length - 16));
            }
        }
    }
}
