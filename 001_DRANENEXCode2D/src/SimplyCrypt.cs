/*
 * Turns each digit into a lowercase letter shifted by a per-position offset plus three times the
 * previous digit, and undoes that shift letter by letter.
 */
using System.Text;

namespace DRANENEX.QrCode.Cryptographic
{
    /// <summary>
    /// 简单加解密：11位数码逐位换成小写字母，每位的偏移由位置和前一位数字决定，长度不变
    /// </summary>
    internal class SimplyCrypt : ICryptographicAble
    {
        private static readonly int[] Offsets = { 7, 19, 3, 22, 11, 5, 16, 9, 24, 13, 1 };

        /// <summary>
        /// 数字加密为小写字母
        /// </summary>
        public string EncryptStr(string str)
        {
            StringBuilder sb = new StringBuilder();
            int previous = 0;
            for (int i = 0; i < str.Length; i++)
            {
                int num = str[i] - '0';
                // Position i uses Offsets[i % 11]; for "1" at position 0, 1 + 7 + 0 = 8 gives 'i'.
                sb.Append((char)('a' + Mod(num + Offsets[i % Offsets.Length] + previous * 3, 26)));
                previous = num;
            }
            return sb.ToString();
        }

        /// <summary>
        /// 小写字母解密为数字
        /// </summary>
        public string DecryptStr(string str)
        {
            StringBuilder sb = new StringBuilder();
            int previous = 0;
            for (int i = 0; i < str.Length; i++)
            {
                // Tracing 'i' back: 8 - 7 - 0 = 1; the final % 10 makes every output character a
                // digit.
                int num = Mod(str[i] - 'a' - Offsets[i % Offsets.Length] - previous * 3, 26) % 10;
                sb.Append((char)('0' + num));
                previous = num;
            }
            return sb.ToString();
        }

        private static int Mod(int value, int modulus)
        {
            // Adding the modulus maps C#'s negative remainders into 0..25, e.g. Mod(-3, 26) = 23.
            return (value % modulus + modulus) % modulus;
        }
    }
}
