/*
 * Static factories that choose a decoder or encoder and run its first step. URL input is routed by
 * substring patterns to CodeDecoder or one of the versioned decoders, and parameter input by
 * whether it contains "!". Encoders are chosen by Navigate.VersionNo, with a missing Navigate or
 * Header filled from its defaults. Null or empty input and null arguments return null instead of
 * an object.
 */
using System;
using System.Web;

namespace DRANENEX.Code2D
{
    public class CodeManager
    {

        /// <summary>
        /// Always uses the standard CodeDecoder; check Success on the result.
        /// </summary>
        public static CodeDecoder CreateDecoder(string url)
        {
            CodeDecoder codeDecode = new CodeDecoder(url);
            codeDecode.UrlDecode();
            return codeDecode;
        }

        public static IDecoderAble CreateGetDecoder(string url)
        {
            IDecoderAble decoder = null;
            if (string.IsNullOrEmpty(url))
            {
                return null;
            }
            // Patterns are searched in this lower-cased copy of the raw text, while the decoder
            // receives the URL-decoded text with one trailing "=" removed.
            string lowerUrl = url.ToLower();
            //提交参数做了URLEncode标准化
            url = HttpUtility.UrlDecode(url);
            if (url.EndsWith("="))
            {
                url = url.Substring(0, url.Length - 1);
            }

            // The checks run in order and the first match wins, so "p?q=" takes precedence. For
            // example, "x.y/?1ab" goes to CodeDecodeVerZeroAndOne, and text matching no pattern
            // goes to CodeDecodeSimplify.
            if (lowerUrl.IndexOf("p?q=", StringComparison.Ordinal) > -1)
            {
                //标准规则域名URL类型
                decoder = new CodeDecoder(url);
            }
            else if (lowerUrl.IndexOf("/?1", StringComparison.Ordinal) > -1
                || lowerUrl.IndexOf("/?0", StringComparison.Ordinal) > -1)
            {
                //CCN简化规则域名0和1版本URL类型
                decoder = new CodeDecodeVerZeroAndOne(url);
            }
            else if (lowerUrl.IndexOf("/?2", StringComparison.Ordinal) > -1)
            {
                //CCN简化规则域名2版本URL类型
                decoder = new CodeDecodeVerTwo(url);
            }
            else if (lowerUrl.IndexOf("?2", StringComparison.Ordinal) > -1)
            {
                //域名2版本URL类型
                decoder = new CodeDecodeVerTwo(url);
            }
            else if (lowerUrl.IndexOf("/?6", StringComparison.Ordinal) > -1
                || lowerUrl.IndexOf("?6", StringComparison.Ordinal) > -1)
            {
                //CCN简化规则域名6版本URL类型
                decoder = new CodeDecodeVerSix(url);
            }
            else
            {
                //CCN简化规则域名URL类型
                decoder = new CodeDecodeSimplify(url);
            }
            decoder.UrlDecode();
            return decoder;
        }

        public static CodeDecoder CreateDecoderParameter(string parameter)
        {
            CodeDecoder codeDecode = new CodeDecoder(parameter);
            codeDecode.ParameterDecode();
            return codeDecode;
        }

        public static IDecoderAble CreateDecoderByParameter(string parameter)
        {
            IDecoderAble decoder = null;
            if (string.IsNullOrEmpty(parameter))
            {
                return null;
            }
            // Input containing "!", such as "0v1abc!4p9", is read as standard keyed content; any
            // other input goes to CodeDecodeSimplify.
            if (parameter.ToLower().IndexOf("!", StringComparison.Ordinal) > -1)
            {
                //标准规则域名参数类型
                decoder = new CodeDecoder(parameter);
            }
            else
            {
                //简化规则域名参数类型
                decoder = new CodeDecodeSimplify(parameter);
            }
            decoder.ParameterDecode();
            return decoder;
        }

        /// <summary>
        /// Always returns a CodeEncoder, whatever Navigate.VersionNo holds.
        /// </summary>
        public static CodeEncoder CreateEncoderAll(Navigate navigate, Header header, EncodeEntity entity)
        {
            if (navigate == null || header == null || entity == null) return null;//参数不能为空

            CodeEncoder codeEncode = new CodeEncoder(navigate, header, entity);
            return codeEncode;
        }

        public static IEncoderAble CreateEncoder(Navigate navigate, Header header, EncodeEntity entity)
        {
            if (navigate == null || header == null || entity == null) return null;//参数不能为空

            return CreateEncoderByVersion(navigate, header, entity);
        }

        public static IEncoderAble CreateEncoder(Navigate navigate, EncodeEntity entity)
        {
            if (navigate == null || entity == null) return null;//参数不能为空

            Header header = Header.DefaultHeader();
            return CreateEncoderByVersion(navigate, header, entity);
        }

        public static IEncoderAble CreateEncoder(EncodeEntity entity)
        {
            if (entity == null) return null;//参数不能为空

            Navigate navigate = Navigate.DefaultNavigate();
            Header header = Header.DefaultHeader();
            return CreateEncoderByVersion(navigate, header, entity);
        }

        /// <summary>
        /// An empty VersionNo gives CodeEncoder, "0" or "1" gives CodeEncoderSimplify, and "2"
        /// gives CodeEncoderVerTwo. Any other value returns null, so every CreateEncoder overload
        /// can return null even for non-null arguments.
        /// </summary>
        private static IEncoderAble CreateEncoderByVersion(Navigate navigate,Header header, EncodeEntity entity)
        {
            if (string.IsNullOrEmpty(navigate.VersionNo))
            {
                return new CodeEncoder(navigate, header, entity);
            }

            if (navigate.VersionNo == "1" || navigate.VersionNo == "0")
            {
                return new CodeEncoderSimplify(navigate, header, entity);
            }

            if (navigate.VersionNo == "2")
            {
                return new CodeEncoderVerTwo(navigate, header, entity);
            }

            return null;
        }
    }
}
