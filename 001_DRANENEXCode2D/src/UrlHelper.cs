/*
 * Regex and string helpers that pull the protocol, host, IP, port and path out of a URL string.
 * Each returns an empty string when nothing matches, because an unmatched Match or Group has an
 * empty Value.
 */
using System;
using System.Text.RegularExpressions;

namespace DRANENEX.Code2D
{
    /// <summary>
    /// URL地址处理
    /// </summary>
    public class UrlHelper
    {
        //协议部分
        const string protocol = @"(?:(mailto|ssh|ftp|http|https?)://)?";
        //主机名
        const string hostname =@"(?:[a-z0-9](?:[-a-z0-9]*[a-z0-9])?\.)+(?:com|net|edu|biz|co|gov|org|in(?:t|fo)|(?-i:[a-z][a-z]))";
        //域名IP写法
        const string ip = @"(?:[01]?\d\d?|2[0-4]\d|25[0-5])\.(?:[01]?\d\d?|2[0-4]\d|25[0-5])\.(?:[01]?\d\d?|2[0-4]\d|25[0-5])\.(?:[01]?\d\d?|2[0-4]\d|25[0-5])";
        //端口
        const string port = @"(?::(\d{1,5}))?";
        /// <summary>
        /// Matches from the first single "/" with a non-slash character on both sides, which skips
        /// the "//" after the protocol.
        /// </summary>
        const string path = @"[^/](/)[^/].*";
        //匹配URL字符串
        const string urlPattern = @"^(?<proto>\w+)://[^/]+?(?<port>:\d+)?/";

        /// <summary>
        /// 获取Url协议名称
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public static string GetProtocol(string url)
        {
            Regex re = new Regex(urlPattern);
            Match m = re.Match(url);
            return m.Groups["proto"].Value; 
        }
        /// <summary>
        /// 获取主机名
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public static string GetHostName(string url)
        {
            int domainIndex = url.IndexOf("/?", StringComparison.Ordinal);
            if (domainIndex > -1)
            {
                var protocol = GetProtocol(url);
                var port = GetPort(url);
                return url.Substring(0, domainIndex).Replace(protocol + "://", "").Split(':')[0];
            }
            Regex re = new Regex(hostname);
            Match m = re.Match(url);
            return m.Value;

        }
        /// <summary>
        /// 获取请求Ip
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public static string GetIp(string url)
        {
            Regex re = new Regex(ip);
            Match m = re.Match(url);
            return m.Value;
        }

        /// <summary>
        /// 获取端口
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public static string GetPort(string url)
        {
            Regex re = new Regex(urlPattern);
            Match m = re.Match(url);
            return m.Groups["port"].Value.Replace(":","");
        }

        /// <summary>
        /// 获取路径
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public static string GetPath(string url)
        {
            Regex re = new Regex(path);
            Match m = re.Match(url);
            string str= m.Value;
            int i = str.IndexOf('/');
            if (i >= 0)
            {
                return str.Substring(i + 1);
            }
            return string.Empty;
        }

        public static string GetPathContent(string url, string splitCode)
        {
            // The returned text starts at the last character of splitCode: "a.b/?1xy" with "/?"
            // gives "?1xy".
            int index = url.IndexOf(splitCode, StringComparison.Ordinal);
            if (index < 0)
            {
                return string.Empty;
            }
            return url.Substring(index + splitCode.Length - 1);
        }
    }
}
