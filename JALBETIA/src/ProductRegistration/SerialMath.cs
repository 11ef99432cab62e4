/*
 * Computes MD5 digests step by step; E0M uses them to derive the encryption key. Init loads the
 * standard starting words and clears the bit count and block buffer. Update appends bytes, keeps a
 * partial 64-byte block in buffer and runs Transform on each completed block. ComputeHash pads the
 * message, appends its 64-bit bit length and returns the four state words as 16 little-endian
 * bytes. It then calls Init, so the same instance can hash a new message.
 */
using System;

namespace ProductRegistration
{
    internal sealed class SerialMath
    {
        /// <summary>
        /// Constant that is padded for encoding of serials.
        /// </summary>
        internal readonly byte[] Padding;
        /// <summary>
        /// The four running digest words.
        /// </summary>
        private uint[] state;
        /// <summary>
        /// Message length in bits: count[0] holds the low 32 bits and count[1] the high 32.
        /// </summary>
        private uint[] count;
        /// <summary>
        /// Bytes of the current incomplete 64-byte block.
        /// </summary>
        private byte[] buffer;

        internal SerialMath()
        {
            // Padding is one 0x80 byte followed by 63 zeros, and ComputeHash feeds only as much of
            // it as the length needs.
            byte[] buffer = new byte[0x40];
            buffer[0] = 0x80;
            this.Padding = buffer;
            this.state = new uint[4];
            this.count = new uint[2];
            this.buffer = new byte[0x40];
            this.Init();
        }

        internal byte[] ComputeHash()
        {
            byte[] dest = new byte[8];
            // The bit count is captured before padding because Update raises count.
            this.Encode(this.count, dest, 2);
            // num is the number of bytes in the partial block. Padding brings the total to 56
            // modulo 64, so the 8 length bytes end the block exactly. The 64 bytes hashed in E0M
            // give num 0 and 56 padding bytes; a 16-byte rehash gives num 16 and 40 padding bytes.
            int num = ((int)this.count[0] >> 3) & 0x3f;
            int length = 0x78 - num;
            if (num < 0x38)
            {
                length = 0x38 - num;
            }
            this.Update(this.Padding, length);
            this.Update(dest, 8);
            byte[] buffer3 = new byte[0x10];
            // Only the final state is output: 4 words as 16 bytes.
            this.Encode(this.state, buffer3, 4);
            this.Init();
            return buffer3;
        }

        internal void Init()
        {
            this.state[0] = 0x67452301;
            this.state[1] = 0xefcdab89;
            this.state[2] = 0x98badcfe;
            this.state[3] = 0x10325476;
            this.count[0] = 0;
            this.count[1] = 0;
            Array.Clear(this.buffer, 0, this.buffer.Length);
        }

        internal void Update(byte[] input, int length)
        {
            // Offset of the first free byte in buffer, taken from the bit count before this call.
            int num = ((int)this.count[0] >> 3) & 0x3f;
            // The length is added in bits. If the low word wrapped, its new value is smaller than
            // the amount added, and the high word takes the carry. length >> 29 adds the bits that
            // the shift by 3 pushed out of 32 bits.
            this.count[0] += (uint)(length << 3);
            if (((long)this.count[0]) < (length << 3))
            {
                this.count[1]++;
            }
            this.count[1] += (uint)(length >> 0x1d);
            int num2 = 0x40 - num;
            int sourceIndex = 0;
            // When the input completes the pending block, that block is hashed from buffer, then
            // each further whole 64-byte block straight from input, and the tail stays at offset
            // 0. With 10 bytes pending and 100 new, 54 fill the block and 46 remain.
            if (length >= num2)
            {
                Array.Copy(input, 0, this.buffer, num, num2);
                this.Transform(this.buffer, 0);
                sourceIndex = num2;
                while ((sourceIndex + 0x3f) < length)
                {
                    this.Transform(input, sourceIndex);
                    sourceIndex += 0x40;
                }
                num = 0;
            }
            else
            {
                sourceIndex = 0;
            }
            // Otherwise the whole input is appended after the pending bytes.
            Array.Copy(input, sourceIndex, this.buffer, num, length - sourceIndex);
        }
        /// <summary>
        /// Reads length bytes starting at index as little-endian 32-bit words, one per 4 bytes;
        /// Transform uses it to turn 64 bytes into 16 words.
        /// </summary>
        private void Decode(byte[] source, int index, uint[] dest, int length)
        {
            uint num = 0;
            int num2 = 0;
            for (int i = 1; i <= length; i += 4)
            {
                num = source[index];
                index++;
                num |= (uint)source[index] << 8;
                index++;
                num |= (uint)source[index] << 0x10;
                index++;
                num |= (uint)source[index] << 0x18;
                index++;
                dest[num2] = num;
                num2++;
            }
        }
        /// <summary>
        /// Writes length words to dest from position 0 as little-endian bytes, 4 per word.
        /// </summary>
        private void Encode(uint[] source, byte[] dest, int length)
        {
            int num = 0;
            int num2 = 0;
            uint num3 = 0;
            for (int i = 1; i <= length; i++)
            {
                num3 = source[num2];
                num2++;
                dest[num] = (byte)(num3 & 0xff);
                num++;
                dest[num] = (byte)((num3 >> 8) & 0xff);
                num++;
                dest[num] = (byte)((num3 >> 0x10) & 0xff);
                num++;
                dest[num] = (byte)((num3 >> 0x18) & 0xff);
                num++;
            }
        }
        private uint F(uint x, uint y, uint z)
        {
            return ((x & y) | (~x & z));
        }
        private uint G(uint x, uint y, uint z)
        {
            return ((x & z) | (y & ~z));
        }
        private uint H(uint x, uint y, uint z)
        {
            return ((x ^ y) ^ z);
        }
        private uint I(uint x, uint y, uint z)
        {
            return (y ^ (x | ~z));
        }
        /// <summary>
        /// Both shifts are masked to 0..31, so n = 0 returns x unchanged.
        /// </summary>
        private uint RotateLeft(uint x, byte n)
        {
            return ((x << (n & 0x1f)) | (x >> ((0x20 - n) & 0x1f)));
        }
        /// <summary>
        /// Each step adds the round function of b, c and d, a message word and a constant to a,
        /// rotates left by s and adds b. GG, HH and II differ only in the function.
        /// </summary>
        private uint FF(uint a, uint b, uint c, uint d, uint x, byte s, uint ac)
        {
            a += ((this.F(b, c, d) + x) + ac);
            a = this.RotateLeft(a, s);
            a += b;
            return a;
        }
        private uint GG(uint a, uint b, uint c, uint d, uint x, byte s, uint ac)
        {
            a += ((this.G(b, c, d) + x) + ac);
            a = this.RotateLeft(a, s);
            a += b;
            return a;
        }
        private uint HH(uint a, uint b, uint c, uint d, uint x, byte s, uint ac)
        {
            a += ((this.H(b, c, d) + x) + ac);
            a = this.RotateLeft(a, s);
            a += b;
            return a;
        }
        private uint II(uint a, uint b, uint c, uint d, uint x, byte s, uint ac)
        {
            a += ((this.I(b, c, d) + x) + ac);
            a = this.RotateLeft(a, s);
            a += b;
            return a;
        }
        private void Transform(byte[] bytes, int index)
        {
            // The 64-byte block at index becomes 16 words.
            uint[] destination = new uint[0x10];
            this.Decode(bytes, index, destination, 0x40);
            uint num = this.state[0];
            uint num2 = this.state[1];
            uint num3 = this.state[2];
            uint num4 = this.state[3];
            // Round 1 uses message words 0 to 15 in order with rotations 7, 12, 17 and 22; each
            // step updates one register, cycling a, d, c, b.
            num = this.FF(num, num2, num3, num4, destination[0], 7, 0xd76aa478);
            num4 = this.FF(num4, num, num2, num3, destination[1], 12, 0xe8c7b756);
            num3 = this.FF(num3, num4, num, num2, destination[2], 0x11, 0x242070db);
            num2 = this.FF(num2, num3, num4, num, destination[3], 0x16, 0xc1bdceee);
            num = this.FF(num, num2, num3, num4, destination[4], 7, 0xf57c0faf);
            num4 = this.FF(num4, num, num2, num3, destination[5], 12, 0x4787c62a);
            num3 = this.FF(num3, num4, num, num2, destination[6], 0x11, 0xa8304613);
            num2 = this.FF(num2, num3, num4, num, destination[7], 0x16, 0xfd469501);
            num = this.FF(num, num2, num3, num4, destination[8], 7, 0x698098d8);
            num4 = this.FF(num4, num, num2, num3, destination[9], 12, 0x8b44f7af);
            num3 = this.FF(num3, num4, num, num2, destination[10], 0x11, 0xffff5bb1);
            num2 = this.FF(num2, num3, num4, num, destination[11], 0x16, 0x895cd7be);
            num = this.FF(num, num2, num3, num4, destination[12], 7, 0x6b901122);
            num4 = this.FF(num4, num, num2, num3, destination[13], 12, 0xfd987193);
            num3 = this.FF(num3, num4, num, num2, destination[14], 0x11, 0xa679438e);
            num2 = this.FF(num2, num3, num4, num, destination[15], 0x16, 0x49b40821);
            // Round 2 starts at word 1 and steps by 5 modulo 16, with rotations 5, 9, 14 and 20.
            num = this.GG(num, num2, num3, num4, destination[1], 5, 0xf61e2562);
            num4 = this.GG(num4, num, num2, num3, destination[6], 9, 0xc040b340);
            num3 = this.GG(num3, num4, num, num2, destination[11], 14, 0x265e5a51);
            num2 = this.GG(num2, num3, num4, num, destination[0], 20, 0xe9b6c7aa);
            num = this.GG(num, num2, num3, num4, destination[5], 5, 0xd62f105d);
            num4 = this.GG(num4, num, num2, num3, destination[10], 9, 0x2441453);
            num3 = this.GG(num3, num4, num, num2, destination[15], 14, 0xd8a1e681);
            num2 = this.GG(num2, num3, num4, num, destination[4], 20, 0xe7d3fbc8);
            num = this.GG(num, num2, num3, num4, destination[9], 5, 0x21e1cde6);
            num4 = this.GG(num4, num, num2, num3, destination[14], 9, 0xc33707d6);
            num3 = this.GG(num3, num4, num, num2, destination[3], 14, 0xf4d50d87);
            num2 = this.GG(num2, num3, num4, num, destination[8], 20, 0x455a14ed);
            num = this.GG(num, num2, num3, num4, destination[13], 5, 0xa9e3e905);
            num4 = this.GG(num4, num, num2, num3, destination[2], 9, 0xfcefa3f8);
            num3 = this.GG(num3, num4, num, num2, destination[7], 14, 0x676f02d9);
            num2 = this.GG(num2, num3, num4, num, destination[12], 20, 0x8d2a4c8a);
            // Round 3 starts at word 5 and steps by 3, with rotations 4, 11, 16 and 23.
            num = this.HH(num, num2, num3, num4, destination[5], 4, 0xfffa3942);
            num4 = this.HH(num4, num, num2, num3, destination[8], 11, 0x8771f681);
            num3 = this.HH(num3, num4, num, num2, destination[11], 0x10, 0x6d9d6122);
            num2 = this.HH(num2, num3, num4, num, destination[14], 0x17, 0xfde5380c);
            num = this.HH(num, num2, num3, num4, destination[1], 4, 0xa4beea44);
            num4 = this.HH(num4, num, num2, num3, destination[4], 11, 0x4bdecfa9);
            num3 = this.HH(num3, num4, num, num2, destination[7], 0x10, 0xf6bb4b60);
            num2 = this.HH(num2, num3, num4, num, destination[10], 0x17, 0xbebfbc70);
            num = this.HH(num, num2, num3, num4, destination[13], 4, 0x289b7ec6);
            num4 = this.HH(num4, num, num2, num3, destination[0], 11, 0xeaa127fa);
            num3 = this.HH(num3, num4, num, num2, destination[3], 0x10, 0xd4ef3085);
            num2 = this.HH(num2, num3, num4, num, destination[6], 0x17, 0x4881d05);
            num = this.HH(num, num2, num3, num4, destination[9], 4, 0xd9d4d039);
            num4 = this.HH(num4, num, num2, num3, destination[12], 11, 0xe6db99e5);
            num3 = this.HH(num3, num4, num, num2, destination[15], 0x10, 0x1fa27cf8);
            num2 = this.HH(num2, num3, num4, num, destination[2], 0x17, 0xc4ac5665);
            // Round 4 starts at word 0 and steps by 7, with rotations 6, 10, 15 and 21.
            num = this.II(num, num2, num3, num4, destination[0], 6, 0xf4292244);
            num4 = this.II(num4, num, num2, num3, destination[7], 10, 0x432aff97);
            num3 = this.II(num3, num4, num, num2, destination[14], 15, 0xab9423a7);
            num2 = this.II(num2, num3, num4, num, destination[5], 0x15, 0xfc93a039);
            num = this.II(num, num2, num3, num4, destination[12], 6, 0x655b59c3);
            num4 = this.II(num4, num, num2, num3, destination[3], 10, 0x8f0ccc92);
            num3 = this.II(num3, num4, num, num2, destination[10], 15, 0xffeff47d);
            num2 = this.II(num2, num3, num4, num, destination[1], 0x15, 0x85845dd1);
            num = this.II(num, num2, num3, num4, destination[8], 6, 0x6fa87e4f);
            num4 = this.II(num4, num, num2, num3, destination[15], 10, 0xfe2ce6e0);
            num3 = this.II(num3, num4, num, num2, destination[6], 15, 0xa3014314);
            num2 = this.II(num2, num3, num4, num, destination[13], 0x15, 0x4e0811a1);
            num = this.II(num, num2, num3, num4, destination[4], 6, 0xf7537e82);
            num4 = this.II(num4, num, num2, num3, destination[11], 10, 0xbd3af235);
            num3 = this.II(num3, num4, num, num2, destination[2], 15, 0x2ad7d2bb);
            num2 = this.II(num2, num3, num4, num, destination[9], 0x15, 0xeb86d391);
            // The block's result is added word by word to the running state, wrapping modulo 2^32.
            this.state[0] += num;
            this.state[1] += num2;
            this.state[2] += num3;
            this.state[3] += num4;
        }
    }
}
