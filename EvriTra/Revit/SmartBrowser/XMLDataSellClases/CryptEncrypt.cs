/*
 * Encrypts a string with TripleDES and returns it as Base64. The key comes from the Crypto
 * resource string, either MD5-hashed or used as raw UTF-8 bytes, as useHashing chooses. ECB mode
 * needs no IV, so the same input and key always produce the same output. CryptDecrypt.Decrypt
 * reverses this when given the same useHashing value.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace EvriTra.Revit.SmartBrowser.XMLDataSellClases
{
    /// <summary>
    /// http://stackoverflow.com/questions/44638/cryptographicexception-padding-is-invalid-and-cannot-be-removed-try-the-encryp
    /// </summary>
    public class CryptEncrypt
    {
        public static string Encrypt(string toEncrypt, bool useHashing)
        {

            byte[] keyArray;
            byte[] toEncryptArray = Encoding.UTF8.GetBytes(toEncrypt); 
            
            string key = EvriTra.Revit.SmartBrowser.Properties.Resources.Crypto;

            // When not hashed, the UTF-8 key bytes must already be 16 or 24 long, or setting
            // tdes.Key throws.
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

            ICryptoTransform cTransform = tdes.CreateEncryptor();
            // PKCS7 pads to the 8-byte block size. A 5-byte input becomes 8 bytes, and an 8-byte
            // input becomes 16.
            byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
            tdes.Clear();
            // For example, 16 cipher bytes encode to 24 Base64 characters.
            return Convert.ToBase64String(resultArray, 0, resultArray.Length);

        }
    }
}
