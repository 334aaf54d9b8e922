/*
 * Decodes the version-two URL. Its query is "?" followed by the version, the digit code, a
 * five-character security code and two trailing characters holding the middle of a six-character
 * customer id. UrlDecode fills Navigate and decodes the query found from "?", while
 * ParameterDecode decodes the stored string directly. The security code yields the outer four
 * customer-id digits and a check value. That value must equal Security.CalSecurityCode over the
 * digit plus the rebuilt id, which reverses the packing in CodeEncoderVerTwo.Data.
 */
using System;
using DRANENEX.QrCode.Cryptographic;

namespace DRANENEX.Code2D
{
    public class CodeDecodeVerTwo : IDecoderAble
    {

        #region IDecoderAble 成员

        /// <summary>
        /// 是否解码成功
        /// </summary>
        public bool Success
        {
            get { return success; }
        }

        /// <summary>
        /// 是否校验解密
        /// </summary> 
        public bool IsChecknum
        {
            get
            {
                return checknum;
            }
        }

        /// <summary>
        /// 错误信息
        /// </summary>
        public string ErrorMsg
        {
            get
            {
                return errorMsg;
            }
        }



        /// <summary>
        /// 获取域名信息
        /// </summary>
        /// <returns></returns>
        public Navigate Navigate
        {
            get
            {
                return navigate;
            }
        }
        /// <summary>
        /// 获取头部信息
        /// </summary>
        /// <returns></returns>
        public Header Header
        {
            get
            {
                return header;
            }
        }

        /// <summary>
        /// 通过KEY获取值
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public string GetValue(string key)
        {
            return content.GetValue(key);
        }

        public DecodeEntity DecodeEntity
        {
            get { return decodeEntity; }
        }

        #endregion

        /// <summary>
        /// Starts true, so Success reads true until a decode call has run.
        /// </summary>
        private bool success = true;
        private string checknumData = string.Empty;
        private bool checknum = false;
        private string errorMsg = string.Empty;
        private Navigate navigate = new Navigate();
        private Header header = new Header();
        private Content content = new Content();
        public DecodeEntity decodeEntity = new DecodeEntity();
        private string data = string.Empty;

        /// <summary>
        /// newUrl must not be null, because Rule2D.ToLower calls ToLower on it.
        /// </summary>
        internal CodeDecodeVerTwo(string newUrl)
        {
            data = Rule2D.ToLower(newUrl);
        }

        public string Data
        {
            get { return data; }
        }

        public void UrlDecode()
        {
            if (string.IsNullOrEmpty(data))
            {
                errorMsg = "url不能为空！";
                success = false;
                return;
            }

            // use .net api to decode for protocol,domain,port 
            navigate.Domain = UrlHelper.GetHostName(data);
            navigate.Port = UrlHelper.GetPort(data);
            navigate.Protocol = UrlHelper.GetProtocol(data);


            // Success depends only on the query decode; the Navigate values above are not checked.
            success = DecodeContent();
        }

        private bool DecodeContent()
        {
            string contentpath = UrlHelper.GetPathContent(data, "?");
            return DecodeContent(contentpath);
        }

        /// <summary>
        /// 解码方法
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private bool DecodeContent(String path)
        {
            // ?ydavsofeotxyxaasdf201001010205211

            if (!path.StartsWith("?"))
            {
                // The query must begin with '?', which is cut off before the version character is
                // read.
                errorMsg = "url路径不正确！";
                return false;
            }

            if (path.Length < 8)
            {
                errorMsg = "url路径不正确！";
                return false;
            }

            string[] contents =new string[3];

            // Removes the '?' and the last seven characters (five security plus two id
            // characters); a 12-character path leaves four characters for the version and digit
            // code.
            contents[0] = path.Substring(1, path.Length - 8);

            string c1 = path.Substring(path.Length - 7, 5);
            string c2 = path.Substring(path.Length - 2);


            int length = contents.Length;



            // contents[0] is the only filled slot (length - 3 is 0). It needs at least two
            // characters, so any path shorter than 10 characters fails here.
            if (contents[length - 3] != null && contents[length - 3].Length > 1)
            {
                navigate.VersionNo = contents[length - 3].Substring(0, 1);
                // The business type is taken from the version character rather than fixed.
                header.BizType = navigate.VersionNo;
                decodeEntity.digit = contents[length - 3].Substring(1);
                // An eleven-character code is decrypted so the checksum is computed over the plain
                // digit code.
                if (decodeEntity.digit.Length == 11)
                {
                    ICryptographicAble sc = CryptographicFactory.CreateSimplyCrypt();
                    decodeEntity.digit = sc.DecryptStr(decodeEntity.digit);
                }
            }
            else
            {
                errorMsg = "数码长度不正确！";
                return false;
            }


            if (c1.Length != 5)
            {
                errorMsg = "安全码长度不正确！";
                return false;
            }

            int decodeNum = Security.UnBuildSecurityBit(c1);

            String c3 = decodeNum.ToString();

            if (c3.Length != 6)
            {
                errorMsg = "解码厂家编号失败，长度不正确！";
                return false;
            }

            // The middle four digits of the six-digit number are the customer id's first two and
            // last two characters.
            decodeEntity.customerId = c3.Substring(1, c3.Length - 2);

            string first = decodeEntity.customerId.Substring(0, 2);
            string second = decodeEntity.customerId.Substring(2, 2);

            // Puts the two trailing characters back in the middle: middle digits "1256" with c2
            // "34" give "123456".
            decodeEntity.customerId = first + c2 + second;

            // The check value is the last digit followed by the first digit of the six-digit
            // number.
            String receiveCheckNum = c3.Substring(c3.Length - 1) + c3[0];
            String calCheckNum = Security.CalSecurityCode(decodeEntity.digit + decodeEntity.customerId);

            if (!receiveCheckNum.Equals(calCheckNum))
            {
                checknum = false;
                errorMsg = "校验失败，url非法！";
                // A failed check clears the rebuilt id, so no unverified id is left in
                // DecodeEntity.
                decodeEntity.customerId = string.Empty;
                return false;
            }
            else
            {
                checknum = true;
                return true;
            }
        }
        /// <summary>
        /// Reads the stored string as the '?'-prefixed query itself, so it must not contain the
        /// scheme or host.
        /// </summary>
        public void ParameterDecode()
        {
            success = DecodeContent(data);
        }
    }
}
