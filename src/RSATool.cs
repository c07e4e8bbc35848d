/*
 * Encrypts and decrypts UTF-8 text with RSA, passing ciphertext around as Base64, and writes a
 * matching XML key pair to disk. Each method builds its own RSACryptoServiceProvider, loads a key
 * from XML (read from a file path or passed in directly), runs one operation and disposes the
 * provider, so no state is shared between calls. Public-key encryption and private-key decryption
 * use the provider's own PKCS#1 v1.5 routines. Private-key encryption and public-key decryption
 * are handed to RSAPrivateEncryption. MakeKeyFile writes into the working directory, which is
 * where the file-based methods look for relative paths.
 */
using System;
using System.IO;

using System.Security.Cryptography;
using System.Text;

namespace RSAExtensions
{
    public class RSATool
    {
        /// <summary>
        /// The class holds no state; every operation is static.
        /// </summary>
        public RSATool()
        {

        }

        /// <summary>
        /// Both files are exported from the same provider, so they hold one matching key pair;
        /// existing files with these names are overwritten.
        /// </summary>
        public static void MakeKeyFile()
        {
            using RSACryptoServiceProvider rSa = new RSACryptoServiceProvider();
            //区分公钥和私钥
            using (StreamWriter sw = new StreamWriter("CSharp.xml"))
            {
                // Passing true exports the private parameters (P, Q, D and the others), so this
                // file can decrypt.
                sw.WriteLine(rSa.ToXmlString(true));
            }
            using (StreamWriter sw = new StreamWriter("CSharp_public.xml"))
            {
                // Passing false exports only Modulus and Exponent.
                sw.WriteLine(rSa.ToXmlString(false));
            }
        }


        /// <summary>
        /// The path parameter is overwritten with the file's XML text before the key is loaded.
        /// </summary>
        public static string RSAPublicKeyEncrypt(string publicKeyFile, string content)
        {
            //publicKeyString sample:  <RSAKeyValue><Modulus>...</Modulus><Exponent>AQAB</Exponent><P/><Q/><DP/><DQ/><InverseQ/><D/></RSAKeyValue>

            publicKeyFile = File.ReadAllText(publicKeyFile);
            using RSACryptoServiceProvider rsaCryptoServiceProvider = new RSACryptoServiceProvider();
            rsaCryptoServiceProvider.FromXmlString(publicKeyFile);

            // Passing false selects PKCS#1 v1.5 padding, which limits the input to the key size in
            // bytes minus 11; with a 1024-bit key, 117 UTF-8 bytes fit and longer content throws
            // CryptographicException.
            byte[] cipherbytes = rsaCryptoServiceProvider.Encrypt(Encoding.UTF8.GetBytes(content), false);
            string result = Convert.ToBase64String(cipherbytes);

            return result;
        }

        /// <summary>
        /// Same steps as RSAPublicKeyEncrypt, but the key XML is given directly.
        /// </summary>
        public static string RSAPublicKeyStringEncrypt(string publicKeyString, string content)
        {
            //publicKeyString sample:  <RSAKeyValue><Modulus>...</Modulus><Exponent>AQAB</Exponent><P/><Q/><DP/><DQ/><InverseQ/><D/></RSAKeyValue>


            using RSACryptoServiceProvider rsaCryptoServiceProvider = new RSACryptoServiceProvider();
            rsaCryptoServiceProvider.FromXmlString(publicKeyString);

            byte[] cipherbytes = rsaCryptoServiceProvider.Encrypt(Encoding.UTF8.GetBytes(content), false);
            string result = Convert.ToBase64String(cipherbytes);

            return result;
        }

        /// <summary>
        /// The output is meant to be reversed by RSAPublicKeyDecrypt or RSAPublicKeyStringDecrypt;
        /// the key XML must contain the private parameters.
        /// </summary>
        public static string RSAPrivateKeyEncrypt(string privateKeyFile, string content)
        {
            privateKeyFile = File.ReadAllText(privateKeyFile);

            using RSACryptoServiceProvider rsaCryptoServiceProvider = new RSACryptoServiceProvider();
            rsaCryptoServiceProvider.FromXmlString(privateKeyFile);

            byte[] cipherbytes = RSAPrivateEncryption.PrivareEncryption(rsaCryptoServiceProvider,Encoding.UTF8.GetBytes(content));
            string result = Convert.ToBase64String(cipherbytes);

            return result;
        }

        /// <summary>
        /// Takes the private key XML directly instead of a file path.
        /// </summary>
        public static string RSAPrivateKeyStringEncrypt(string privateKeyString, string content)
        {
            using RSACryptoServiceProvider rsaCryptoServiceProvider = new RSACryptoServiceProvider();
            rsaCryptoServiceProvider.FromXmlString(privateKeyString);

            byte[] cipherbytes = RSAPrivateEncryption.PrivareEncryption(rsaCryptoServiceProvider,Encoding.UTF8.GetBytes(content));
            string result = Convert.ToBase64String(cipherbytes);

            return result;
        }



        /// <summary>
        /// Base64-decodes the content, decrypts it and UTF-8-decodes the bytes; a public-only key
        /// XML cannot decrypt.
        /// </summary>
        public static string RSAPrivateKeyDecrypt(string privateKeyFile, string content)
        {
            //privateKeyString sample:  <RSAKeyValue><Modulus>...</Modulus><Exponent>AQAB</Exponent><P>...</P><Q>...</Q><DP>...</DP><DQ>...</DQ><InverseQ>...</InverseQ><D>...</D></RSAKeyValue>
            privateKeyFile = File.ReadAllText(privateKeyFile);

            using RSACryptoServiceProvider rsaCryptoServiceProvider = new RSACryptoServiceProvider();
            rsaCryptoServiceProvider.FromXmlString(privateKeyFile);

            // The padding flag must match the false used when encrypting, or decryption throws.
            byte[] plainbytes = rsaCryptoServiceProvider.Decrypt(Convert.FromBase64String(content), false);
            string result = Encoding.UTF8.GetString(plainbytes);

            return result;
        }


        public static string RSAPrivateKeyStringDecrypt(string privateKeyString, string content)
        {
            using RSACryptoServiceProvider rsaCryptoServiceProvider = new RSACryptoServiceProvider();
            rsaCryptoServiceProvider.FromXmlString(privateKeyString);

            byte[] plainbytes = rsaCryptoServiceProvider.Decrypt(Convert.FromBase64String(content), false);
            string result = Encoding.UTF8.GetString(plainbytes);

            return result;
        }

        /// <summary>
        /// Reverses the private-key encrypt methods, and the public key alone is enough.
        /// </summary>
        public static string RSAPublicKeyDecrypt(string publicKeyFile, string content)
        {
            //publicKeyString sample:  <RSAKeyValue><Modulus>...</Modulus><Exponent>AQAB</Exponent><P/><Q/><DP/><DQ/><InverseQ/><D/></RSAKeyValue>

            publicKeyFile = File.ReadAllText(publicKeyFile);
            using RSACryptoServiceProvider rsaCryptoServiceProvider = new RSACryptoServiceProvider();
            rsaCryptoServiceProvider.FromXmlString(publicKeyFile);


            byte[] plainbytes = RSAPrivateEncryption.PublicDecryption(rsaCryptoServiceProvider, Convert.FromBase64String(content));
            string result = Encoding.UTF8.GetString(plainbytes);

            return result;
        }

        /// <summary>
        /// Same steps as RSAPublicKeyDecrypt, taking the key XML directly.
        /// </summary>
        public static string RSAPublicKeyStringDecrypt(string publicKeyString, string content)
        {
            //publicKeyString sample:  <RSAKeyValue><Modulus>...</Modulus><Exponent>AQAB</Exponent><P/><Q/><DP/><DQ/><InverseQ/><D/></RSAKeyValue>


            using RSACryptoServiceProvider rsaCryptoServiceProvider = new RSACryptoServiceProvider();
            rsaCryptoServiceProvider.FromXmlString(publicKeyString);

            byte[] plainbytes = RSAPrivateEncryption.PublicDecryption(rsaCryptoServiceProvider, Convert.FromBase64String(content));
            string result = Encoding.UTF8.GetString(plainbytes);

            return result;
        }
    }
}
