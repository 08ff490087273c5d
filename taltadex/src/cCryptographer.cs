/*
 * Converts strings to Base64 ciphertext and back using TripleDES in ECB mode, with the key made by
 * MD5-hashing the ASCII bytes of a key string. The one-argument Encrypt and Decrypt use the key
 * chosen at construction (the one passed in, or a built-in default) and pass it to the
 * two-argument versions. If decryption fails with the given key, it is retried once with a fixed
 * second key. Every public method catches exceptions and returns an empty string, so an empty
 * result means either empty input or a failure.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace taltadex
{
    public class cCryptographer
    {
        private const string DefaultKey = "<default-encryption-key>";

        /// <summary>
        /// Key for the one-argument overloads; only the constructors set it.
        /// </summary>
        private string _key = "";

        public cCryptographer(string strKey)
        {
            _key = strKey;
        }
        public cCryptographer()
        {
            _key = DefaultKey;
        }
        #region methods
        /// <summary>
        /// Null or empty input returns an empty string without creating a cipher.
        /// </summary>
        public string Encrypt(string strToEncrypt)
        {
            try
            {
                if (!String.IsNullOrEmpty(strToEncrypt))
                {

                    return Encrypt(strToEncrypt, _key);
                }
                else
                {
                    return "";
                }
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
                if (!String.IsNullOrEmpty(strEncrypted))
                {
                    string strTest = Decrypt(strEncrypted, _key);
                    return strTest;
                }
                else
                {
                    return "";
                }
            }
            catch
            {
                return "";
            }
        }

        public string Encrypt(string strToEncrypt, string strKey)
        {
            try
            {
                TripleDESCryptoServiceProvider des = new TripleDESCryptoServiceProvider();
                MD5CryptoServiceProvider hashMD5 = new MD5CryptoServiceProvider();
                byte[] keyhash;
                byte[] buff;

                // MD5 gives 16 bytes, which TripleDES takes as a two-part key.
                keyhash = hashMD5.ComputeHash(ASCIIEncoding.ASCII.GetBytes(strKey));
                hashMD5 = null;
                des.Key = keyhash;
                des.Mode = CipherMode.ECB;

                // ASCII encoding turns characters above 127 into '?', so such text does not come
                // back unchanged.
                buff = ASCIIEncoding.ASCII.GetBytes(strToEncrypt);

                // TransformFinalBlock pads to a multiple of 8 bytes: for example, 5 characters
                // become 8 bytes, which become 12 Base64 characters.
                return Convert.ToBase64String(des.CreateEncryptor().TransformFinalBlock(buff, 0, buff.Length));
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
                TripleDESCryptoServiceProvider des = new TripleDESCryptoServiceProvider();
                MD5CryptoServiceProvider hashMD5 = new MD5CryptoServiceProvider();
                string Decrypted = "";
                byte[] keyhash;
                byte[] buff;

                keyhash = hashMD5.ComputeHash(ASCIIEncoding.ASCII.GetBytes(strKey));
                hashMD5 = null;
                des.Key = keyhash;
                des.Mode = CipherMode.ECB;

                // Invalid Base64 throws here, outside the inner try, so it returns an empty string
                // without trying the second key.
                buff = Convert.FromBase64String(strEncrypted);

                try
                {
                    Decrypted = ASCIIEncoding.ASCII.GetString(des.CreateDecryptor().TransformFinalBlock(buff, 0, buff.Length));
                }
                catch
                {
                    // Rebuilds the cipher with the fixed second key and decodes again; a failure
                    // here goes to the outer catch.
                    des = new TripleDESCryptoServiceProvider();
                    hashMD5 = new MD5CryptoServiceProvider();
                    keyhash = null;
                    buff = null;
                    strKey = "<fallback-encryption-key>";

                    keyhash = hashMD5.ComputeHash(ASCIIEncoding.ASCII.GetBytes(strKey));
                    hashMD5 = null;
                    des.Key = keyhash;
                    des.Mode = CipherMode.ECB;

                    buff = Convert.FromBase64String(strEncrypted);
                    Decrypted = ASCIIEncoding.ASCII.GetString(des.CreateDecryptor().TransformFinalBlock(buff, 0, buff.Length));
                }


                des = null;
                return Decrypted;
            }
            catch
            {
                return "";
            }
        }
        #endregion
    }
}
