/*
 * Checks the PrivareEncryption and PublicDecryption extensions on a fresh
 * RSACryptoServiceProvider: a round trip at the largest accepted size, ArgumentNullException
 * naming the parameter for null input, and ArgumentOutOfRangeException stating the limit for
 * oversized data.
 */
using System;
using System.Security.Cryptography;

using Xunit;

namespace RSAExtensions.Tests
{
    public class RSAPrivateEncryptionTests
    {
        [Fact]
        public void PublicDecryptionGivesBackWhatPrivareEncryptionTook()
        {
            RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
            // the most a 1024-bit key takes, with zero bytes at both ends that the padding must keep
            byte[] data = new byte[rsa.KeySize / 8 - 6];
            // With 1024 bits the array is 128 - 6 = 122 bytes, and filling 120 bytes from index 1
            // leaves bytes 0 and 121 at zero.
            RandomNumberGenerator.Fill(data.AsSpan(1, data.Length - 2));

            Assert.Equal(data, rsa.PublicDecryption(rsa.PrivareEncryption(data)));
        }

        [Fact]
        public void NullDataIsRefused()
        {
            RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();

            Assert.Throws<ArgumentNullException>("data", () => rsa.PrivareEncryption(null));
            Assert.Throws<ArgumentNullException>("cipherData", () => rsa.PublicDecryption(null));
        }

        [Fact]
        public void DataOverTheLimitIsRefusedWithTheLimitInTheMessage()
        {
            RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();

            // 123 is one byte over the 122 that a 1024-bit key allows.
            var error = Assert.Throws<ArgumentOutOfRangeException>("data", () => rsa.PrivareEncryption(new byte[123]));
            Assert.StartsWith("Key is 1024 bits (modulus is 1024 bits).  Data cannot exceed 122 bytes.", error.Message);
        }
    }
}
