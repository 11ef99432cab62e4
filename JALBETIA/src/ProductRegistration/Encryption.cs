using System;
using System.Security.Cryptography;

namespace ProductRegistration
{
    /// <summary>
    /// Keyed stream cipher for SerialCode.E0M: Init takes the key, Crypt XORs the source with a
    /// key stream (HMAC-SHA256 of the block number) into the destination.
    /// </summary>
    internal sealed class Encryption
    {
        private byte[] key;

        internal void Init(byte[] key, int length)
        {
            this.key = new byte[length];
            Array.Copy(key, this.key, length);
        }

        internal void Crypt(byte[] source, byte[] dest, int length)
        {
            using (HMACSHA256 hmac = new HMACSHA256(this.key))
            {
                byte[] block = null;
                for (int i = 0; i < length; i++)
                {
                    if (i % 32 == 0)
                    {
                        block = hmac.ComputeHash(BitConverter.GetBytes(i / 32));
                    }
                    dest[i] = (byte)(source[i] ^ block[i % 32]);
                }
            }
        }
    }
}
