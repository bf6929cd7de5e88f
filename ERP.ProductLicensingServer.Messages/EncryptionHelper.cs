/*
 * Encrypts and decrypts strings with Rijndael, using a key derived from a shared password through
 * Rfc2898DeriveBytes and a fixed salt. EncryptStringAes writes a 4-byte IV length, the IV and the
 * ciphertext into one buffer and returns it as Base64. DecryptStringAes reverses that, with
 * ReadByteArray pulling the length-prefixed IV back out before the rest is decrypted. The key is
 * rebuilt from the secret and salt on each call, so both sides must use the same shared secret and
 * salt.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace ERP.ProductLicensingServer.Messages {
    /// <summary>
    /// Содержит статические методы для шифрования и дешифрования данных
    /// </summary>
    public static class EncryptionHelper {
        
        /// <summary>
        /// Шифрует строку с использованием алгоритма Rijndael и ключа шифрования, построенного на основании пароля. 
        /// </summary>
        public static string EncryptStringAes(string plainText, string sharedSecret) {
            // Empty text is rejected as well as null, in both cases with ArgumentNullException.
            if (string.IsNullOrEmpty(plainText)) {
                throw new ArgumentNullException("plainText");
            }
            if (string.IsNullOrEmpty(sharedSecret)) {
                throw new ArgumentNullException("sharedSecret");
            }
            RijndaelManaged aesAlg = null;
            try {
                byte[] Salt = Encoding.ASCII.GetBytes("o9837654kbM8c2");
                // Rfc2898DeriveBytes implements PBKDF2 with its default iteration count, so the
                // same secret and salt give the same key bytes on every call.
                Rfc2898DeriveBytes key = new Rfc2898DeriveBytes(sharedSecret, Salt);
                aesAlg = new RijndaelManaged();
                // RijndaelManaged defaults to a 256-bit key, so 32 bytes are taken. Its IV, 16
                // bytes for the default 128-bit block, is generated randomly.
                aesAlg.Key = key.GetBytes((aesAlg.KeySize / 8));
                ICryptoTransform encryptor = aesAlg.CreateEncryptor(aesAlg.Key, aesAlg.IV);
                using (MemoryStream msEncrypt = new MemoryStream()) {
                    // The length prefix uses BitConverter byte order, so a 16-byte IV gives 10 00
                    // 00 00 on a little-endian machine. The IV itself follows, both ahead of any
                    // ciphertext.
                    msEncrypt.Write(BitConverter.GetBytes(aesAlg.IV.Length), 0, 4);
                    msEncrypt.Write(aesAlg.IV, 0, aesAlg.IV.Length);
                    using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write)) {
                        using (StreamWriter swEncrypt = new StreamWriter(csEncrypt)) {
                            // StreamWriter uses UTF-8 by default. Disposing it also disposes the
                            // CryptoStream, which writes the final padded block.
                            swEncrypt.Write(plainText);
                        }
                    }
                    // Read only after the inner usings have closed, so the output includes the
                    // final block; ToArray still works on the closed MemoryStream.
                    return Convert.ToBase64String(msEncrypt.ToArray());
                }
            }
            finally {
                if ((aesAlg != null)) {
                    // Clear releases the algorithm's resources and key material whether or not
                    // encryption succeeded.
                    aesAlg.Clear();
                }
            }
        }
        
        /// <summary>
        /// Дешифрует строку с использованием алгоритма Rijndael и ключа шифрования, построенного на основании пароля
        /// </summary>
        public static string DecryptStringAes(string cipherText, string sharedSecret) {
            if (string.IsNullOrEmpty(cipherText)) {
                throw new ArgumentNullException("cipherText");
            }
            if (string.IsNullOrEmpty(sharedSecret)) {
                throw new ArgumentNullException("sharedSecret");
            }
            RijndaelManaged aesAlg = null;
            string plainText;
            try {
                byte[] Salt = Encoding.ASCII.GetBytes("o9837654kbM8c2");
                Rfc2898DeriveBytes key = new Rfc2898DeriveBytes(sharedSecret, Salt);
                // Malformed Base64 throws FormatException here.
                using (MemoryStream msDecrypt = new MemoryStream(Convert.FromBase64String(cipherText))) {
                    aesAlg = new RijndaelManaged();
                    aesAlg.Key = key.GetBytes((aesAlg.KeySize / 8));
                    // The IV comes from the prefix written by EncryptStringAes; a length other
                    // than the block size makes the IV setter throw.
                    aesAlg.IV = ReadByteArray(msDecrypt);
                    ICryptoTransform decryptor = aesAlg.CreateDecryptor(aesAlg.Key, aesAlg.IV);
                    // The CryptoStream reads from the current position, just past the IV, so only
                    // the ciphertext is decrypted.
                    using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read)) {
                        using (StreamReader srDecrypt = new StreamReader(csDecrypt)) {
                            plainText = srDecrypt.ReadToEnd();
                        }
                    }
                }
            }
            catch (FormatException) {
                // Only format errors are mapped to an empty result; other failures, such as a
                // padding error from a wrong secret, propagate.
                return "";
            }
            finally {
                if ((aesAlg != null)) {
                    aesAlg.Clear();
                }
            }
            return plainText;
        }
        
        private static byte[] ReadByteArray(Stream s) {
            byte[] rawLength = new byte[4];
            // A stream holding fewer than 4 bytes fails here.
            if ((s.Read(rawLength, 0, rawLength.Length) != rawLength.Length)) {
                throw new SystemException("Stream did not contain properly formatted byte array");
            }
            int length = BitConverter.ToInt32(rawLength, 0);
            // была атака с этим полем длинной в несколько гигов
            // для нашего использования достаточно 512 Кб для ключа
            const int maxKeyLength = (1024 * 500);
            // Accepted lengths run from 1 to 512000 bytes. Zero or negative values, which
            // BitConverter can produce from arbitrary bytes, are rejected before any allocation.
            if ((length > maxKeyLength) || (length < 1)) {
                throw new SystemException("Массив байт имеет неправильную длину");
            }
            byte[] buffer = new byte[length];
            // A single Read must fill the whole buffer; if fewer bytes remain than the prefix
            // claims, an exception is thrown.
            if ((s.Read(buffer, 0, buffer.Length) != buffer.Length)) {
                throw new SystemException("Did not read byte array properly");
            }
            return buffer;
        }
    }
}
