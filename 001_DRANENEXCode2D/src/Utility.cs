using System;

namespace DRANENEX.Code2D
{
    /// <summary>
    /// Converts between an int and its lowercase base-16 text through Convert with base 16.
    /// </summary>
    public class Utility
    {
        public static string ConvertNumToHexString(int number)
        {
            return Convert.ToString(number, 16);
        }

        public static int ConvertHexStringToNum(string hexString)
        {
            return Convert.ToInt32(hexString, 16);
        }
    }
}
