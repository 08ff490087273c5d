/*
 * Encrypts and decrypts strings with TripleDES, keyed by the MD5 hash of a key string's ASCII
 * bytes, and carries the ciphertext as Base64. The one-argument methods use the key given to the
 * constructor, or DefaultKey, and pass it to the two-argument overloads. Each path turns failures
 * into an empty string instead of throwing. Decryption retries once with a second fixed key when
 * the first attempt throws.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace taltadex
{
    public class cCryptographer 
    {
        private const string DefaultKey = "YOUR_ENCRYPTION_KEY";

        private string _key = "";
        public cCryptographer(string strKey)
        {
            _key = strKey;
        }
        public cCryptographer()
        {
            _key = DefaultKey;
        }

        public string Encrypt(string strToEncrypt)
        {
            try
            {
                // Null or empty input returns "" without using the cipher, so an empty result does
                // not tell empty input apart from a failure.
                if (!string.IsNullOrEmpty(strToEncrypt))
                {
                    return Encrypt(strToEncrypt, _key);
                }
                return "";
            }
            catch
            {
                return "";
            }
        }

        public string Decrypt(string strEncrypted)
        {
            try
            {
                if (!string.IsNullOrEmpty(strEncrypted))
                {
                    return Decrypt(strEncrypted, _key);
                }
                return "";
            }
            catch
            {
                return "";
            }
        }

        #region public methods

        public string Encrypt(string strToEncrypt, string strKey)
        {
            try
            {
                TripleDESCryptoServiceProvider objTripleDESCryptoServiceProvider =
                    new TripleDESCryptoServiceProvider();

                byte[] byteHash = null;
                byte[] byteBuff = null;
                string strTempKey = strKey;
                // MD5 always yields 16 bytes, a key length TripleDES accepts, so a key string of
                // any length becomes exactly 16 key bytes.
                byteHash = (new MD5CryptoServiceProvider()).ComputeHash(
                         Encoding.ASCII.GetBytes(strTempKey));
                objTripleDESCryptoServiceProvider.Key = byteHash;

                // No IV is set. In ECB mode each 8-byte block is encrypted on its own, so the same
                // input with the same key always gives the same output.
                objTripleDESCryptoServiceProvider.Mode = CipherMode.ECB;
                // Encoding.ASCII replaces characters above 127 with '?', so such text does not
                // come back unchanged after decryption.
                byteBuff = Encoding.ASCII.GetBytes(strToEncrypt);
                // The default PKCS7 padding rounds up to a multiple of 8 bytes: a 5-character
                // string becomes 8 bytes, or 12 Base64 characters.
                return Convert.ToBase64String(objTripleDESCryptoServiceProvider.CreateEncryptor().
                      TransformFinalBlock(byteBuff, 0, byteBuff.Length));
            }
            catch
            {
                return "";
            }
        }

        public string Decrypt(string strEncrypted, string strKey)
        {
            try
            {
                TripleDESCryptoServiceProvider objTripleDESCryptoServiceProvider =
                    new TripleDESCryptoServiceProvider();
                string strDecryptedValue = "";
                byte[] byteHash = null;
                byte[] byteBuff = null;
                string strTempKey = strKey;
                byteHash = (new MD5CryptoServiceProvider()).ComputeHash(
                                                Encoding.ASCII.GetBytes(strTempKey));
                objTripleDESCryptoServiceProvider.Key = byteHash;
                objTripleDESCryptoServiceProvider.Mode = CipherMode.ECB;
                // Invalid Base64 throws here, outside the inner try, so it goes straight to the
                // outer catch and returns "" without trying the second key.
                byteBuff = Convert.FromBase64String(strEncrypted);
                try
                {
                    strDecryptedValue = Encoding.ASCII.GetString(objTripleDESCryptoServiceProvider.CreateDecryptor().
                        TransformFinalBlock(byteBuff, 0, byteBuff.Length));
                }
                catch
                {
                    // Any failure of the first decryption retries with a second fixed key string;
                    // if that also throws, the outer catch returns "".
                    objTripleDESCryptoServiceProvider = new TripleDESCryptoServiceProvider();
                    byteHash = null;
                    byteBuff = null;
                    strTempKey = "YOUR_FALLBACK_KEY";
                    byteHash = (new MD5CryptoServiceProvider()).ComputeHash(
                                                    Encoding.ASCII.GetBytes(strTempKey));
                    objTripleDESCryptoServiceProvider.Key = byteHash;
                    objTripleDESCryptoServiceProvider.Mode = CipherMode.ECB;
                    byteBuff = Convert.FromBase64String(strEncrypted);
                    strDecryptedValue = Encoding.ASCII.GetString(objTripleDESCryptoServiceProvider.CreateDecryptor().
                        TransformFinalBlock(byteBuff, 0, byteBuff.Length));
                }
                objTripleDESCryptoServiceProvider = null;
                return strDecryptedValue;
            }
            catch
            {
                return "";
            }
        }

        #endregion
    }
}
