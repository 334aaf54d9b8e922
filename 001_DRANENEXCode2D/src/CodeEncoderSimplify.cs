/*
 * Builds a URL from protocol, host, optional port and "/?", followed by a one-character version,
 * the digit code (encrypted when eleven characters long) and five security characters. The
 * security characters pack the customer id together with a two-character check value, which is the
 * query layout CodeDecodeVerZeroAndOne reads. Constructors only store Navigate, Header and the
 * entity; all validation happens inside Data. Each invalid part sets ErrorMsg and clears Success,
 * but the string is still built, so callers must read Success after Data.
 */
using System;
using System.Linq;
using System.Text;
using DRANENEX.QrCode.Cryptographic;

namespace DRANENEX.Code2D
{
    public class CodeEncoderSimplify:IEncoderAble
    {


        #region IEncoderAble 成员

        /// <summary>
        /// Never reset to true, so one failed Data call leaves Success false for this instance.
        /// </summary>
        private bool success = true;
        private string errorMsg = string.Empty;
        private Navigate navigate = null;
        private Header header = null;
        private EncodeEntity contentEntity = null;
        private Content content = new Content();

        internal CodeEncoderSimplify(Navigate navigate, Header header, EncodeEntity entity)
        {
            Encoder(navigate, header, entity);
        }
        /// <summary>
        /// Uses the default Navigate and Header, so the URL takes whatever protocol, host, port and
        /// version those defaults carry.
        /// </summary>
        internal CodeEncoderSimplify(EncodeEntity entity)
        {
            Encoder(Navigate.DefaultNavigate(), Header.DefaultHeader(), entity);
        }

        private void Encoder(Navigate navigate, Header header, EncodeEntity entity)
        {
            this.navigate = navigate;
            this.header = header;
            this.ContentEntity = entity;
        }

        /// <summary>
        /// 是否成功
        /// </summary>
        public bool Success
        {
            get
            {
                return success;
            }
        }


        /// <summary>
        /// 错误信息
        /// </summary>
        public string ErrorMsg
        {
            get { return errorMsg; }
        }

        /// <summary>
        /// 编码数据
        /// </summary>
        /// <returns></returns>
        public string Data()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append(EncodeHttp()).
                    Append(EncodeDomain()).
                    Append(EncodePort()).Append("/").Append(Rule2D.ST_PARAMETER).
                    Append(EncodeHeaderVersion()).
                    Append(EncodeContent());

            /*
             * 校验码：取第一位和最后一位、客商编号
             * 
            */

            String calNum = Security.CalSecurityCode(ContentEntity.Digit + ContentEntity.CustomerId);

            String cs = ContentEntity.CustomerId ;

            // A five-character id loses its first character so it fits four digits; the decoders
            // restore that character only when it was "0" ("00123" becomes "0123", which decodes
            // back to "00123").
            if (cs.Length == 5)
            {
                cs = cs.Substring(1);
           
            }

            // The id must be numeric or int.Parse throws; shorter ids are zero-padded, so "12"
            // becomes "0012".
            cs= int.Parse(cs).ToString("D4");
            // Joins the check value's second character, the four id digits and then its first
            // character: calNum "57" with "1234" gives 712345, which BuildSecurityBit turns into
            // five characters. calNum must have at least two characters.
            int num = Convert.ToInt32(calNum[1] + cs + calNum[0]);
            builder.Append(Security.BuildSecurityBit(num));
            return builder.ToString();            
        }

        #endregion

        #region private method

        /// <summary>
        /// 编码协议
        /// </summary>
        private string EncodeHttp()
        {
            string http = navigate.Protocol.Trim();
            // A protocol of "null", in any casing, leaves out both the protocol and "://", so the
            // URL starts with the host.
            if (http.ToUpper()=="NULL")
                return string.Empty;

            // The protocol is compared lower-cased against Default2D.DEFAULT_HTTP, so "HTTP"
            // passes; the original casing is still what gets emitted.
            if (!Default2D.DEFAULT_HTTP.Contains(Rule2D.ToLower(http)))
            {
                errorMsg = "协议错误：现在只支持HTTP和HTTPS协议";
                success = false;
            }

            http += Rule2D.ST_PROTOCOL;

            return http;
        }

        /// <summary>
        /// 编码域名
        /// </summary>
        /// <returns></returns>
        private string EncodeDomain()
        {
            string domain = navigate.Domain.Trim();

            // The only domain rule is that it contains at least one '.'; the trimmed text is
            // emitted as is.
            if (!Rule2D.ToLower(domain).Contains(Rule2D.ST_DOMAIN))
            {
                errorMsg = "域名错误：域名必须包含“.”";
                success = false;
            }

            return domain;
        }

        /// <summary>
        /// 编码Port
        /// </summary>
        private string EncodePort()
        {
            string port = navigate.Port.Trim();
            // The default port "80" or an empty port adds nothing. Any other value is emitted as
            // ":" plus the port, even when it fails to parse.
            if (port == Default2D.DEFAULT_PORT || port == string.Empty)
            {
                port = string.Empty;
            }
            else
            {
                try
                {
                    int c = int.Parse(port);
                }
                catch (Exception)
                {
                    errorMsg = "端口错误：端口必须为数字";
                    success = false;
                }

                port = Rule2D.ST_PORT + port;

            }
            return port;
        }

        /// <summary>
        /// 编码版本
        /// </summary>
        private string EncodeHeaderVersion()
        {
            // The version must be exactly one character; it becomes the first character after "?".
            string version = navigate.VersionNo;
            if (version.Length != 1)
            {
                errorMsg = "版本错误：版本长度只能是1位";
                success = false;
            }

            return version;
        }

        /// <summary>
        /// 编码内容
        /// </summary>
        private string EncodeContent()
        {
            // Ids longer than five characters cannot fit the four-digit packing after one
            // character is dropped, so they are rejected and the content part is left empty.
            if (ContentEntity.CustomerId.Length > 5)
            {
                errorMsg = "客户编号错误：此版本的客户编号不能超过5位！";
                success = false;
                return   string.Empty;
            }
            StringBuilder builder = new StringBuilder();
            // Eleven-character codes are encrypted, which matches the decoders that decrypt any
            // eleven-character digit code; other lengths pass through unchanged.
            if (ContentEntity.Digit.Length == 11)
            {
                ICryptographicAble sc = CryptographicFactory.CreateSimplyCrypt();
                builder.Append(sc.EncryptStr(ContentEntity.Digit));
            }
            else
            {
                builder.Append(ContentEntity.Digit);
            }
            return builder.ToString();
        }
        #endregion


        #region 属性
        public Navigate Navigate
        {
            get { return this.navigate; }
            set { this.navigate = value; }
        }
        public Header Header
        {
            get { return this.header; }
            set { this.header = value; }
        }
        private EncodeEntity ContentEntity
        {
            get { return this.contentEntity; }
            set { this.contentEntity = value; }
        }

        #endregion

        /// <summary>
        /// 设置Key对应的值
        /// </summary>
        /// <param name="key">key</param>
        /// <param name="value">value</param>
        public void SetValue(string key, string value)
        {
            content.SetValue(key, value);
        }

        #region IEncoderAble 成员


        #endregion
    }
}
