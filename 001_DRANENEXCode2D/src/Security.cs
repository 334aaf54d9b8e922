/*
 * Static helpers for check values and number packing. BuildCheckNum and VerifyHash share one rule:
 * the first six lowercase hex characters of an MD5 hash over the text's Encoding.Default bytes.
 * Both sides must therefore use the same default encoding for non-ASCII text. BuildSecurityBit and
 * UnBuildSecurityBit convert between an int and a reordered five-character string, and
 * CalSecurityCode derives two check digits from a digit string.
 */
using System;
using System.Linq;
using System.Text;

namespace DRANENEX.Code2D
{
    static class Security
    {
        /// <summary>
        /// Padding letters for BuildSecurityBit. None of them is a hex digit, so UnBuildSecurityBit
        /// can cut at the first "s".
        /// </summary>
        private static readonly string[] ArrDic = { "s", "z", "w", "x" };

        public static string Encrypt(SecurityEnum se, string src)
        {
            string postString = src;
            if (se == SecurityEnum.AllEncrypt)
            {

            }
            return postString;

        }

        public static string Decrypt(SecurityEnum se, string dst)
        {
            string srcString = dst;
            if (se == SecurityEnum.AllEncrypt)
            {

            }
            return srcString;
        }

        public static bool VerifyHash(string input, string hash)
        {
            var hashOfInput = GetHash(input);
            var hashPartInput = HashPart(hashOfInput);
            StringComparer comparer = StringComparer.OrdinalIgnoreCase;

            // Case is ignored, so an upper-case check value still matches.
            if (comparer.Compare(hashPartInput, hash) == 0)
            {
                return true;
            }
            return false;
        }

        public static string BuildCheckNum(string source)
        {
            // The "!c" suffix is hashed as well, so the verifier must hash the payload including
            // "!c".
            string valueStr = source + @"!c";
            var hash = GetHash(valueStr);
            return @"!c" + HashPart(hash);
        }

        /// <summary>
        /// Example: 255 becomes "ff", is padded to "ffszw", then reordered by positions 2, 4, 3, 0,
        /// 1 to "swzff". Hex text longer than five characters gets no padding, and only its first
        /// five characters are used.
        /// </summary>
        public static string BuildSecurityBit(int number)
        {
            string numHex = Utility.ConvertNumToHexString(number);
            int length = numHex.Length;
            for (int i = 0; i < 5 - length; i++)
            {
                numHex += ArrDic[i];
            }
            StringBuilder sb = new StringBuilder();
            sb.Append(numHex[2] + "" + numHex[4] + "" + numHex[3] + "" + numHex[0] + "" + numHex[1]);
            return sb.ToString();
        }

        /// <summary>
        /// Undoes the reorder: "swzff" becomes "ffszw", is cut at "s" to "ff", and parses to 255.
        /// </summary>
        public static int UnBuildSecurityBit(string securityBit)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(securityBit[3]).Append(securityBit[4]).Append(securityBit[0]).Append(securityBit[2]).Append(securityBit[1]);
            string hex = sb.ToString();
            int indexOfS = hex.IndexOf("s", StringComparison.Ordinal);
            if (indexOfS > -1)
            {
                hex = hex.Substring(0, indexOfS);
            }
            return Utility.ConvertHexStringToNum(hex);
        }

        private static string HashPart(string hash)
        {
            return hash.Substring(0, 6);
        }

        private static string GetHash(string input)
        {
            System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create();

            var bs = md5.ComputeHash(Encoding.Default.GetBytes(input));

            var sb = new StringBuilder();

            foreach (byte b in bs)
            {
                sb.Append(b.ToString("x2"));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Positions that are multiples of 4 or 7 are skipped, and the remaining digits are summed
        /// by even or odd index. Example "123": index 2 adds 3 to even, index 1 adds 2 to odd, and
        /// index 0 is skipped. Even becomes (3*6+13)%10=1 and odd becomes (2*8+7)%9=5, giving "51".
        /// An even result of 0 becomes 3, and a non-digit character makes int.Parse throw.
        /// </summary>
        public static string CalSecurityCode(string code)
        {
            int even = 0;
            int uneven = 0;
            int length = code.Length;
            for (int i = (length - 1); i > -1; i--)
            {
                if (i % 4 == 0 || i % 7 == 0) continue;
                int num = int.Parse(code[i].ToString());
                if (i % 2 == 0)
                {
                    even += num;
                }
                else
                {
                    uneven += num;
                }
            }
            even = (even * 6 + 13) % 10;
            uneven = (uneven * 8 + 7) % 9;
            if (even == 0)
            {
                even = 3;
            }
            return uneven + "" + even;
        }
    }
}
