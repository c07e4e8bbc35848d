/*
 * Signs-style RSA: data is raised to the private exponent and recovered with the public one, using
 * raw BigInteger modular exponentiation and the provider only as a key store. Encryption prefixes
 * 4 random bytes and returns m^d mod n in BigInteger's little-endian layout; decryption computes
 * c^e mod n, then strips the sign byte and the prefix.
 */
using System;
using System.Text;
using System.Numerics;
using System.Security.Cryptography;

namespace RSAExtensions
{

    /// <summary>
    /// RSA Private Key Encryption Extension
    /// </summary>
    public static class RSAPrivateEncryption
    {
        /// <summary>
        /// Encrypt using private key
        /// </summary>
        public static byte[] PrivareEncryption(this RSACryptoServiceProvider rsa, byte[] data)
        {
            if (data == null) throw new ArgumentNullException("data");

            if (rsa.PublicOnly) throw new InvalidOperationException("Private key unavailable.");

            // The 4 pad bytes plus margin keep m shorter than the modulus; a 2048-bit key allows
            // 256 - 6 = 250 data bytes, padded to 254.
            int maxDataLength = rsa.KeySize / 8 - 6;

            if (data.Length > maxDataLength)
                throw new ArgumentOutOfRangeException("data", string.Format("Key is {0} bits (modulus is {1} bits).  Data cannot exceed {2} bytes.",
                rsa.KeySize, rsa.KeySize, maxDataLength));

            // m equals the padded bytes read big-endian, so the random byte with its top bit set
            // is most significant.
            BigInteger m = ToBigEndianBigInteger(PadBytes(data));

            RSAParameters param = rsa.ExportParameters(true);
            BigInteger d = ToBigEndianBigInteger(param.D);
            BigInteger n = ToBigEndianBigInteger(param.Modulus);

            BigInteger c = BigInteger.ModPow(m, d, n);

            // Little-endian two's complement, possibly with an extra zero sign byte;
            // PublicDecryption reads this same layout back.
            return c.ToByteArray();
        }

        /// <summary>
        /// Decrypt using public key. Private encrypted data
        /// </summary>
        public static byte[] PublicDecryption(this RSACryptoServiceProvider rsa, byte[] cipherData)
        {
            if (cipherData == null) throw new ArgumentNullException("cipherData");

            BigInteger c = new BigInteger(cipherData);
            RSAParameters param = rsa.ExportParameters(false);
            BigInteger e = ToBigEndianBigInteger(param.Exponent);
            BigInteger n = ToBigEndianBigInteger(param.Modulus);

            // Because the top pad bit is set, ToByteArray appends a 0x00 sign byte at the end.
            var plainData = BigInteger.ModPow(c, e, n).ToByteArray();

            // Drops that trailing sign byte.
            byte[] result = new byte[plainData.Length - 1];
            Array.Copy(plainData, result, result.Length);

            // In little-endian order the 4 pad bytes sit at the end, so they are cut before
            // reversing restores the data order.
            result = RemovePaddingBytes(result);
            Array.Reverse(result);

            return result;
        }

        /// <summary>
        /// Convert RSA format bytes to unsigned BigInteger 
        /// </summary>
        /// <param name="bytes">RSA format bytes</param>
        private static BigInteger ToBigEndianBigInteger(byte[] bytes)
        {
            // Cloning keeps the caller's array, such as the exported D, from being reversed in
            // place.
            byte[] newBytes = (byte[])bytes.Clone();
            Array.Reverse(newBytes);

            // The extra zero becomes the highest byte, so the value is read as unsigned.
            byte[] bytes1 = new byte[newBytes.Length + 1];
            Array.Copy(newBytes, bytes1, newBytes.Length);

            var number = new BigInteger(bytes1);
            return number;
        }

        /// <summary>
        /// Pad by length of 4 bytes, and the highest bit is 1
        /// </summary>
        private static byte[] PadBytes(byte[] bytes)
        {
            byte[] builded = new byte[4];
            using (var rd = RandomNumberGenerator.Create())
            {
                rd.GetBytes(builded);
            }
            // The nonzero leading byte fixes the value's length, so leading zero bytes of data
            // survive the round trip.
            builded[0] = (byte)(builded[0] | 0x80); //set the highest bit to 1

            byte[] pbytes = new byte[bytes.Length + 4];
            Array.Copy(builded, pbytes, 4);
            Array.Copy(bytes, 0, pbytes, 4, bytes.Length);
            return pbytes;
        }

        /// <summary>
        /// Remove padding bytes
        /// </summary>
        private static byte[] RemovePaddingBytes(byte[] bytes)
        {
            byte[] newbytes = new byte[bytes.Length - 4];

            Array.Copy(bytes, newbytes, newbytes.Length);

            return newbytes;
        }
    }
}
