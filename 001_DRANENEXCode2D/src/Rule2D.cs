/*
 * Holds the URL separator strings the encoders concatenate between URL parts, plus small string
 * helpers for lower-casing and character-class checks used on URL text.
 */
using System;

namespace DRANENEX.Code2D
{
    /// <summary>
    /// 编码规则
    /// </summary>
    internal static class Rule2D
    {
        //协议旁的符号
        public const  string ST_PROTOCOL = "://";
        //域名旁的符号
        public const  string ST_DOMAIN= ".";

        //端口号旁的符号
        public const string ST_PORT = ":";

        //路径旁的标志
        public const string ST_PATH = "/";

        //查询字符旁的标志
        public const string ST_PARAMETER = "?";

        //查询字符中的各组旁的标志
        public const string ST_GROUP = "&";

        //各组中键旁的标志
        public const string ST_SPLIT = "=";


        //数码字段内标识
        public const string ST_PARAMETER_DRANENEX = "q";

        public const string ST_SPLIT_2D = "!";

        //存储cCode的内标识
        public const string ST_PARAMETER_CCODE = "c";


        /// <summary>
        /// 全部转换成小写
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public static string ToLower(String url)
        {
            // Throws NullReferenceException on null input. The casing follows the current culture,
            // because the parameterless ToLower is used.
            return url.ToLower();
        }

        //判断字符串是否全是数字
        public static bool IsNmeric(string str)
        {
            // Matches only when the string has at least one ASCII digit and nothing else, so an
            // empty string returns false. A new Regex is built on every call.
            System.Text.RegularExpressions.Regex reg1 = new System.Text.RegularExpressions.Regex(@"^[0-9]+$");
            return reg1.IsMatch(str);
        }

        //字符是否有字母和数字组成
        public static bool IsNmericOrLetter(string str)
        {
            // Accepts only ASCII letters and digits, at least one of them, so empty strings and
            // strings with spaces or punctuation return false.
            System.Text.RegularExpressions.Regex reg1 = new System.Text.RegularExpressions.Regex(@"^[a-zA-Z0-9]+$");
            return reg1.IsMatch(str);
        }

    }
}
