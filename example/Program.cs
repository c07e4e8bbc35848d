/*
 * Makes an RSA key pair, reads it back as strings, and runs each command-line argument through
 * four round trips, printing the cipher and the decrypted text. Two trips go from public to
 * private key and two from private to public, each pairing a key file with a key string.
 */
using System;
using System.IO;

using RSAExtensions;

namespace Example
{
    public class Program
    {
        public static void Main(string[] args)
        {
            // Must come first, since the two reads below and every path-based call open the files
            // it writes.
            RSATool.MakeKeyFile();
            string privateKeyString = File.ReadAllText("CSharp.xml");
            string publicKeyString = File.ReadAllText("CSharp_public.xml");

            foreach (string text in args)
            {
                Console.WriteLine(text);

                string cipher = RSATool.RSAPublicKeyEncrypt("CSharp_public.xml", text);
                Console.WriteLine("  public key file -> private key string: " + cipher + " -> " + RSATool.RSAPrivateKeyStringDecrypt(privateKeyString, cipher));

                cipher = RSATool.RSAPublicKeyStringEncrypt(publicKeyString, text);
                Console.WriteLine("  public key string -> private key file: " + cipher + " -> " + RSATool.RSAPrivateKeyDecrypt("CSharp.xml", cipher));

                cipher = RSATool.RSAPrivateKeyEncrypt("CSharp.xml", text);
                Console.WriteLine("  private key file -> public key string: " + cipher + " -> " + RSATool.RSAPublicKeyStringDecrypt(publicKeyString, cipher));

                cipher = RSATool.RSAPrivateKeyStringEncrypt(privateKeyString, text);
                Console.WriteLine("  private key string -> public key file: " + cipher + " -> " + RSATool.RSAPublicKeyDecrypt("CSharp_public.xml", cipher));
            }
        }
    }
}
