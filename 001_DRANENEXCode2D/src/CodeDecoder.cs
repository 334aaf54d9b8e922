/*
 * Parses an encoded code URL, or a bare parameter string, into navigation parts, a header and a
 * keyed content list, then verifies the appended check value. The parts are protocol, domain,
 * port, process and c code; the header holds the security type and a one-character business type.
 * UrlDecode runs DecodeHttp, DecodeDomainPort, DecodeProcess, DecodeCcode, DecodeHeader,
 * DecodeContent and CheckNum in that order, and each stage takes the remainder the previous one
 * returned; ParameterDecode starts at DecodeHeader. Every stage reports failure through the shared
 * success and errorMsg fields, and the chain stops after the first stage that leaves success
 * false.
 */
using System;
using System.Linq;

namespace DRANENEX.Code2D
{
    public class CodeDecoder : IDecoderAble
    {
        /// <summary>
        /// Starts true and is only ever set to false, so an instance decodes once and no later
        /// stage can clear an earlier failure.
        /// </summary>
        private bool success = true;
        /// <summary>
        /// Decrypted header payload (business type, content and check segment), kept by
        /// DecodeHeader so that CheckNum can hash it again.
        /// </summary>
        private string checknumData = string.Empty;
        private bool checknum = false;
        /// <summary>
        /// Holds the last message written: later stages overwrite it, and CheckNum also writes
        /// informational text when the check passes or when there is no check segment.
        /// </summary>
        private string errorMsg = string.Empty;

        private string data = string.Empty;
        public bool Success
        {
            get
            {
                return success;
            }
        }
        public bool IsChecknum
        {
            get
            {
                return checknum;
            }
        }
        public string ErrorMsg
        {
            get
            {
                return errorMsg;
            }
        }
        public string Data
        {
            get
            {
                return data;
            }
        }
        private Navigate navigate = new Navigate();
        private Header header = new Header();
        private Content content = new Content();

        /// <summary>
        /// Input containing a segment that starts with key 4 or 9 keeps its case; any other input
        /// goes through Rule2D.ToLower first.
        /// </summary>
        internal CodeDecoder(string newUrl)
        {
            if (newUrl.IndexOf("!4") > -1 || newUrl.IndexOf("!9") > -1)
            {
                this.data = newUrl;
            }
            else
            {
                this.data = Rule2D.ToLower(newUrl);

            }
        }

        public void UrlDecode()
        {
            string processUrl = data;
            processUrl = this.DecodeHttp(processUrl);
            if (this.success)
            {
                processUrl = this.DecodeDomainPort(processUrl);
                if (this.success)
                {
                    processUrl = this.DecodeProcess(processUrl);
                    if (this.success)
                    {
                        processUrl = this.DecodeCcode(processUrl);
                        if (this.success)
                        {
                            processUrl = this.DecodeHeader(processUrl);
                            if (this.success)
                            {
                                this.DecodeContent(processUrl);
                                this.CheckNum();
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// For input that already starts at the security digit, such as "0v1abc", so the navigation
        /// fields stay empty.
        /// </summary>
        public void ParameterDecode()
        {
            string processUrl = data;
            processUrl = this.DecodeHeader(processUrl);
            if (this.success)
            {
                this.DecodeContent(processUrl);
                this.CheckNum();
            }
        }

        private string DecodeHttp(string newUrl)
        {
            string postContent = string.Empty;
            string[] protocolAndDomain = newUrl.Split(new string[] { "://" }, StringSplitOptions.None);
            if (protocolAndDomain.Length == 2)
            {
                if (Default2D.DEFAULT_HTTP.Contains(protocolAndDomain[0]))
                {
                    navigate.Protocol = protocolAndDomain[0];
                    postContent = protocolAndDomain[1];
                }
                else
                {
                    errorMsg = "协议错误：现在只支持HTTP协议";
                    success = false;
                }
            }
            else if (protocolAndDomain.Length == 1)
            {
                navigate.Protocol = string.Empty;
                postContent = protocolAndDomain[0];
            }
            else
            {
                errorMsg = "协议错误：Url协议不正确";
                success = false;
            }
            return postContent;
        }

        private string DecodeDomainPort(string newUrl)
        {
            string postContent = string.Empty;

            string[] domainAndProcess = newUrl.Split(new string[] { "/" }, StringSplitOptions.None);
            if (domainAndProcess.Length > 1)
            {
                string[] domainAndPort = domainAndProcess[0].ToString().Split(new string[] { ":" }, StringSplitOptions.None);
                if (domainAndPort.Length!=0 &&domainAndPort.Length < 3)
                {
                    if (domainAndPort.Length == 2)
                    {
                        string realPort = domainAndPort[1].ToString();
                        try
                        {
                            int port = int.Parse(realPort);
                            navigate.Port = realPort;
                        }
                        catch (Exception)
                        {
                            errorMsg = "端口错误：端口必须为数字";
                            success = false;
                        }
                    }
                    // The domain check is skipped when the port already failed, so the port
                    // message is the one reported.
                    if (success)
                    {
                        string realDomain = domainAndPort[0].ToString();
                        if (realDomain.Contains(@"."))
                        {
                            navigate.Domain = realDomain;

                            for (int i = 1; i < domainAndProcess.Length; i++)
                            {
                                if (i == 1)
                                {
                                    postContent += domainAndProcess[i].ToString();
                                }
                                else
                                {
                                    postContent = postContent + @"/" + domainAndProcess[i].ToString();
                                }
                            }
                        }
                        else
                        {
                            errorMsg = "域名错误：域名必须包含“.”";
                            success = false;
                        }
                    }

                }
                else
                {
                    errorMsg = "域名错误：域名中不能有“:”";
                    success = false;
                }
            }
            else
            {
                errorMsg = "格式错误：Url必须有处理单元与参数";
                success = false;
            }

            return postContent;
        }

        /// <summary>
        /// Exactly one "?" is allowed: "p?q=1" gives Process "p" and remainder "q=1", while a
        /// missing "?" or a second one fails.
        /// </summary>
        private string DecodeProcess(string newUrl)
        {
            string postContent = string.Empty;

            string[] processAndParameter = newUrl.Split(new string[] { "?" }, StringSplitOptions.None);
            if (processAndParameter.Length == 2)
            {
                navigate.Process = processAndParameter[0].ToString();
                postContent = processAndParameter[1].ToString();
            }
            else
            {
                errorMsg = "格式错误：Url必须有参数";
                success = false;
            }
            return postContent;
        }

        /// <summary>
        /// Each "&amp;"-separated pair must contain exactly one "=". Key q supplies the payload
        /// returned for DecodeHeader, key c goes to Navigate.Ccode, and any other key fails. The
        /// loop keeps going after a failure, so errorMsg ends with the last problem found, and a
        /// repeated q keeps the last value.
        /// </summary>
        private string DecodeCcode(string newUrl)
        {
            string postContent = string.Empty;

            string[] parameters = newUrl.Split(new string[] { "&" }, StringSplitOptions.None);
            bool hasDRANENEX = false;
            foreach (string apara in parameters)
            {
                string[] keyValues = apara.Split(new string[] { "=" }, StringSplitOptions.None);
                if (keyValues.Length == 2)
                {
                    string key = keyValues[0].Trim().ToString();
                    string value = keyValues[1].Trim().ToString();
                    if (key == @"q")
                    {
                        hasDRANENEX = true;
                        postContent = value;
                    }
                    else if (key == @"c")
                    {
                        navigate.Ccode = value;
                    }
                    else
                    {
                        errorMsg = "参数错误：有多个商品码参数";
                        success = false;
                    }
                }
                else
                {
                    errorMsg = "参数错误：参数必须以“=”分割";
                    success = false;
                }
            }
            // A missing q fails even when every pair was well formed.
            if (!hasDRANENEX)
            {
                errorMsg = "参数错误：没有CCN定义的参数";
                success = false;
            }
            return postContent;
        }

        /// <summary>
        /// The first character must be the digit 0 or 1 and becomes Header.Security; a non-digit
        /// makes int.Parse throw and reports the same message. The rest goes through
        /// Security.Decrypt: the first character of the result is BizType and the remainder is the
        /// content. Example: "0v1abc" gives security 0, BizType "v" and content "1abc".
        /// </summary>
        private string DecodeHeader(string newUrl)
        {
            string postContent = string.Empty;

            if (newUrl.Length >= 2)
            {
                string contentData = string.Empty;
                try
                {
                    int securityType = int.Parse(newUrl.Substring(0, 1));

                    if (securityType >= 0 && securityType <= 1)
                    {
                        header.Security = (SecurityEnum)securityType;
                        contentData = Security.Decrypt(header.Security, newUrl.Substring(1));
                    }
                    else
                    {
                        errorMsg = "安全错误：安全格式类型不在给定的枚举范围内";
                        success = false;
                    }
                }
                catch (Exception)
                {
                    errorMsg = "安全错误：安全格式类型不在给定的枚举范围内";
                    success = false;
                }
                if (success)
                {
                    // Saved before the business type is stripped, because Security.BuildCheckNum
                    // hashed the business type together with the content.
                    this.checknumData = contentData;
                    string bizType = contentData.Substring(0, 1);
                    header.BizType = bizType;
                    postContent = contentData.Substring(1);
                }
            }
            else
            {
                errorMsg = "格式不全：参数必须有“安全类型”和“版本号”";
                success = false;
            }

            return postContent;
        }

        /// <summary>
        /// Splits on "!" and skips empty segments. Each segment's first character is its key and
        /// the rest is its value, so "1abc!4p9" gives 1=abc and 4=p9. A repeated key replaces the
        /// earlier entry through Content.SetValue.
        /// </summary>
        private void DecodeContent(string newUrl)
        {
            string[] content_array = newUrl.Split(new string[] { "!" }, StringSplitOptions.None);

            foreach (string keyAndValue in content_array)
            {
                if (keyAndValue.Length > 0)
                {
                    string key = keyAndValue.Substring(0, 1);
                    string value = keyAndValue.Substring(1);
                    // Only an 11-character value under key 1 goes through the simple cipher's
                    // DecryptStr; values of any other length are stored as read.
                    if (key == @"1" && value.Length == 11)
                    {
                        QrCode.Cryptographic.ICryptographicAble cryptographic = QrCode.Cryptographic.CryptographicFactory.CreateSimplyCrypt();
                        value = cryptographic.DecryptStr(value);
                    }
                    content.SetValue(key, value);
                }
            }
        }

        /// <summary>
        /// The c entry holds the check value. Removing its length from the end of checknumData
        /// leaves the exact text BuildCheckNum hashed, which ends in "!c". Example: "v1abc!c" plus
        /// six hex characters becomes "v1abc!c", and that text is hashed and compared. With no c
        /// entry, IsChecknum stays false and success is left unchanged.
        /// </summary>
        private void CheckNum()
        {
            string checkValue = content.GetValue(@"c");
            if (checkValue != string.Empty)
            {
                checknum = Security.VerifyHash(checknumData.Substring(0, checknumData.Length - checkValue.Length), checkValue);
                if (!checknum)
                {
                    errorMsg = "安全错误：校验没有通过";
                    success = false;
                }
                else
                {
                    errorMsg = "安全提示：校验通过";
                }
            }
            else
            {
                errorMsg = "安全提示：没有校验位";
            }
        }
        public string GetValue(string key)
        {
            return content.GetValue(key);
        }
        /// <summary>
        /// Builds a new snapshot of the content each time it is read.
        /// </summary>
        public DecodeEntity DecodeEntity
        {
            get
            {
                DecodeEntity decodeEntity = new DecodeEntity(this.content);
                return decodeEntity;
            }
        }
        public Navigate Navigate
        {
            get
            {
                return navigate;
            }
        }
        public Header Header
        {
            get
            {
                return header;
            }
        }
    }
}
