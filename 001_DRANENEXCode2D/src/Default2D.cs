/*
 * Default values shared by the encoders and decoders, kept as public static fields so a change
 * applies to every instance in the process.
 */
using System.Collections.Generic;

namespace DRANENEX.Code2D
{
    public class Default2D
    {
        public Default2D()
        {
        }

        public const string CHECK_NUM_KEY = "c";
        public static List<string> DEFAULT_HTTP = new List<string> { "http", "https" };
        public static string DEFAULT_DOMAIN = "maker.example";
        public static string DEFAULT_PORT = "80";
        public static string DEFAULT_PROCESS = "p";
        public static SecurityEnum DEFAULT_SECURITY = SecurityEnum.NoneEncrypt;
        public static string DEFAULT_BIZTYPE = "1";
        public static string EXTEND_BIZTYPE = "2";
        /// <summary>
        /// CodeDecodeVerSix.DecodeHeader sets this as the business type that every query must start
        /// with.
        /// </summary>
        public static string SUPPER8_BIZTYPE = "6";
        public static int CHECK_NUM_LENGTH = 6;
    }
}
