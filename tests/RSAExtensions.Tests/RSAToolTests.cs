/*
 * Regenerates the key files before each test and reads them into strings, then checks that the two
 * files hold one pair and that text encrypted with either key comes back through the other, each
 * check crossing between a key file and a key string.
 */
using System.IO;

using Xunit;

namespace RSAExtensions.Tests
{
    // MakeKeyFile writes into the current folder, so every test that reads its files stays in this one class.
    public class RSAToolTests
    {
        private readonly string privateKeyString;
        private readonly string publicKeyString;

        // xunit makes a new instance for each test, so each test has a new key pair
        public RSAToolTests()
        {
            RSATool.MakeKeyFile();
            privateKeyString = File.ReadAllText("CSharp.xml");
            publicKeyString = File.ReadAllText("CSharp_public.xml");
        }

        [Fact]
        public void MakeKeyFileWritesAPrivateKeyAndItsPublicKey()
        {
            Assert.Contains("<D>", privateKeyString);
            Assert.DoesNotContain("<D>", publicKeyString);
            // The public key's text up to </Modulus> is its opening element plus the modulus, so
            // the private key starting with the same text shows that both share one modulus and
            // form one pair.
            string modulus = publicKeyString.Substring(0, publicKeyString.IndexOf("</Modulus>"));
            Assert.StartsWith(modulus, privateKeyString);
        }

        [Fact]
        public void PublicKeyEncryptsAndPrivateKeyDecrypts()
        {
            // The text mixes ASCII and Chinese characters, so the round trip also covers non-ASCII
            // text.
            string cipher = RSATool.RSAPublicKeyEncrypt("CSharp_public.xml", "hello 你好");
            Assert.Equal("hello 你好", RSATool.RSAPrivateKeyStringDecrypt(privateKeyString, cipher));

            cipher = RSATool.RSAPublicKeyStringEncrypt(publicKeyString, "hello 你好");
            Assert.Equal("hello 你好", RSATool.RSAPrivateKeyDecrypt("CSharp.xml", cipher));
        }

        [Fact]
        public void PrivateKeyEncryptsAndPublicKeyDecrypts()
        {
            string cipher = RSATool.RSAPrivateKeyEncrypt("CSharp.xml", "hello 你好");
            Assert.Equal("hello 你好", RSATool.RSAPublicKeyStringDecrypt(publicKeyString, cipher));

            cipher = RSATool.RSAPrivateKeyStringEncrypt(privateKeyString, "hello 你好");
            Assert.Equal("hello 你好", RSATool.RSAPublicKeyDecrypt("CSharp_public.xml", cipher));
        }
    }
}
