/*
 * Reverses CryptEncrypt.Encrypt: it Base64-decodes the input, builds a TripleDES key from the
 * Crypto resource string and decrypts in ECB mode with PKCS7 padding. It then reads the plaintext
 * as UTF-8. The useHashing flag must match the value used when encrypting, or the key differs and
 * decryption fails.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace EvriTra.Revit.SmartBrowser.XMLDataSellClases
{
    /// <summary>
    /// http://stackoverflow.com/questions/44638/cryptographicexception-padding-is-invalid-and-cannot-be-removed-try-the-encryp
    /// </summary>
    public class CryptDecrypt
    {
        public static string Decrypt(string cipherString, bool useHashing)
        {
            byte[] keyArray;
            byte[] toEncryptArray = Convert.FromBase64String(cipherString);

            string key = EvriTra.Revit.SmartBrowser.Properties.Resources.Crypto;

            // Hashing the key with MD5 yields 16 bytes, a valid TripleDES key size. Without
            // hashing, the UTF-8 bytes of the key are used as they are.
            if (useHashing)
            {
                MD5CryptoServiceProvider hashmd5 = new MD5CryptoServiceProvider();
                keyArray = hashmd5.ComputeHash(Encoding.UTF8.GetBytes(key));
                hashmd5.Clear();
            }
            else
            {
                keyArray = Encoding.UTF8.GetBytes(key);
            }

            TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();
            tdes.Key = keyArray;
            tdes.Mode = CipherMode.ECB;
            tdes.Padding = PaddingMode.PKCS7;

            ICryptoTransform cTransform = tdes.CreateDecryptor();
            // Invalid Base64 throws FormatException at the earlier decode. A wrong key or
            // corrupted data throws CryptographicException here when the padding cannot be
            // removed.
            byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
            tdes.Clear();
            return Encoding.UTF8.GetString(resultArray);

        }
    }
}
