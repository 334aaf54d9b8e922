/*
 * Builds an encoded code URL from navigation settings, a header and a keyed content list, in the
 * layout CodeDecoder reads. Data joins the protocol, domain, port, "/process?q=" and the security
 * digit. Then comes the encrypted block of business type, content and "!c" check value, and
 * finally "&c=" with the c code. Each part checks its input and records failures in the shared
 * success and errorMsg fields without stopping, so a string is always returned and Success must be
 * checked afterwards.
 */
using System;
using System.Linq;
using System.Text;

namespace DRANENEX.Code2D
{
    public class CodeEncoder : IEncoderAble
    {
        private bool success = true;
        private string errorMsg = string.Empty;

        private Navigate navigate = null;
        private Header header = null;
        private Content content = null;
        /// <summary>
        /// The constructors only store references, so later changes to the passed Navigate or
        /// Header objects show up in the next Data call.
        /// </summary>
        internal CodeEncoder(Navigate navigate, Header header, EncodeEntity entity)
        {
            Content content = entity.GetContent();
            this.Encoder(navigate, header, content);
        }

        /// <summary>
        /// Uses the values from Navigate.DefaultNavigate and Header.DefaultHeader.
        /// </summary>
        internal CodeEncoder(EncodeEntity entity)
        {
            Content content = entity.GetContent();
            this.Encoder(DRANENEX.Code2D.Navigate.DefaultNavigate(), DRANENEX.Code2D.Header.DefaultHeader(), content);
        }

        private void Encoder(Navigate navigate, Header header, Content content)
        {
            this.navigate = navigate;
            this.header = header;
            this.content = content;
        }

        public bool Success
        {
            get
            {
                return success;
            }
        }

        public string ErrorMsg
        {
            get
            {
                return errorMsg;
            }
        }

        public string Data()
        {
            string dataEncoded = string.Empty;
            dataEncoded += this.EncodeHttp();
            dataEncoded += this.EncodeDomain();
            dataEncoded += this.EncodePort();
            dataEncoded += this.EncodeProcess();
            dataEncoded += this.EncodeHeaderSecurity();

            string securityData = string.Empty;
            securityData += this.EncodeHeaderVersion();
            securityData += this.EncodeContent();

            // The check value covers the business type and the content together, which is why
            // CodeDecoder keeps the business type when it hashes again.
            securityData += Security.BuildCheckNum(securityData);//验证位
            dataEncoded += Security.Encrypt(header.Security, securityData);

            dataEncoded += this.EncodeCcode();
            return dataEncoded;
        }

        private string EncodeHttp()
        {
            string http = navigate.Protocol.Trim();
            // A protocol of "NULL", in any case, drops both the protocol and "://", so the URL
            // starts at the domain.
            if (http.ToUpper() == "NULL") return string.Empty;

            if (!Default2D.DEFAULT_HTTP.Contains(Rule2D.ToLower(http)))
            {
                errorMsg = "协议错误：现在只支持HTTP协议";
                success = false;
            }
            http += "://";
            return http;
        }

        private string EncodeDomain()
        {
            string domain = navigate.Domain.Trim();
            if (!Rule2D.ToLower(domain).Contains("."))
            {
                errorMsg = "域名错误：域名必须包含“.”";
                success = false;
            }
            return domain;
        }

        private string EncodePort()
        {
            string port = navigate.Port.Trim();
            // The default port and an empty port are both left out; any other value is written as
            // ":" plus its text, even when it failed to parse.
            if (port == Default2D.DEFAULT_PORT || port == string.Empty)
            {
                port = string.Empty;
            }
            else
            {
                try
                {
                    int p = int.Parse(port);
                }
                catch (Exception)
                {
                    errorMsg = "端口错误：端口必须为数字";
                    success = false;
                }

                port = ":" + port;
            }
            return port;
        }

        private string EncodeProcess()
        {
            string process = navigate.Process.Trim();
            if (process.Length > 0)
            {
                // Adds a leading "/" when it is missing, so "p" and "/p" both give "/p?q="; an
                // empty process puts "?q=" right after the host.
                if (process.Substring(0, 1) != "/")
                {
                    process = "/" + process;
                }
            }
            process += "?q=";
            return process;
        }

        private string EncodeHeaderSecurity()
        {
            string securityType = string.Empty;
            int security = (int)(header.Security);
            if (security < 0 || security > 1)
            {
                errorMsg = "安全错误：安全格式类型不在给定的枚举范围内";
                success = false;
            }
            securityType = security.ToString();
            return securityType;
        }

        private string EncodeHeaderVersion()
        {
            string bizType = header.BizType.Trim();
            // Exactly one character is required because CodeDecoder reads the business type as a
            // single character.
            if (bizType.Length != 1)
            {
                errorMsg = "版本错误：版本长度只能是1位";
                success = false;
            }
            return bizType;
        }

        /// <summary>
        /// Joins each entry as its key followed by its value, with "!" between entries and none
        /// after the last: 1=abc and 4=p9 give "1abc!4p9". An 11-character value under key 1 is
        /// replaced in the content list itself by its encrypted form, so a later call works on the
        /// stored encrypted text.
        /// </summary>
        private string EncodeContent()
        {
            string keyAndValue = string.Empty;
            for (int i = 0; i < content.Count(); i++)
            {
                if (content.GetKeyValue[i].Key == "1")
                {
                    string digitValue = content.GetKeyValue[i].Value;
                    if (digitValue.Length == 11)
                    {
                        QrCode.Cryptographic.ICryptographicAble cryptographic = QrCode.Cryptographic.CryptographicFactory.CreateSimplyCrypt();
                        content.GetKeyValue[i].Value = cryptographic.EncryptStr(digitValue);
                    }
                }
                if (i == content.Count() - 1)
                {
                    keyAndValue = keyAndValue + content.GetKeyValue[i].Key + content.GetKeyValue[i].Value;
                }
                else
                {
                    keyAndValue = keyAndValue + content.GetKeyValue[i].Key + content.GetKeyValue[i].Value + "!";
                }
            }
            return keyAndValue;
        }

        private string EncodeCcode()
        {
            string ccode = navigate.Ccode.Trim();
            if (ccode != string.Empty)
            {
                ccode = @"&c=" + ccode;
            }
            return ccode;
        }

        public Navigate Navigate
        {
            get
            {
                return navigate;
            }
            set
            {
                navigate = value;
            }
        }

        public Header Header
        {
            get
            {
                return header;
            }
            set
            {
                header = value;
            }
        }

        public void SetValue(string key, string value)
        {
            content.SetValue(key, value);
        }
    }
}
