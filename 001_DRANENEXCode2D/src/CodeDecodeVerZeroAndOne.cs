/*
 * Decodes URLs of versions zero and one. Their query is "?" followed by a version character, the
 * digit code and a five-character security code. UrlDecode must run first, because it fills
 * Navigate, and the version-zero exception reads Navigate's Domain; ParameterDecode decodes the
 * stored string alone. The security code gives the customer id and a check value that is compared
 * with Security.CalSecurityCode. The exception is version zero on two listed hosts, which get a
 * fixed customer id and skip the check.
 */
using System;
using DRANENEX.QrCode.Cryptographic;

namespace DRANENEX.Code2D
{
    public class CodeDecodeVerZeroAndOne : IDecoderAble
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
        internal CodeDecodeVerZeroAndOne(string newUrl)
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
            navigate.Protocol = UrlHelper.GetProtocol(data);
            navigate.Domain = UrlHelper.GetHostName(data);
            navigate.Port = UrlHelper.GetPort(data);
            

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
            // ?ydavsofeotxyxaasdf2010010211

            if (!path.StartsWith("?"))
            {
                errorMsg = "url路径不正确！";
                return false;
            }

            // "?" plus five security characters is six, so anything shorter cannot hold the
            // security code.
            if (path.Length < 6)
            {
                errorMsg = "url路径不正确！";
                return false;
            }

            string[] contents=new string[2];

            // Removes the '?' and the five trailing security characters; what remains is the
            // version plus digit code and needs at least two characters.
            contents[0] = path.Substring(1, path.Length - 6);

            string c1 = path.Substring(path.Length-5);


            int length = contents.Length;

          

            if (contents[length - 2] != null && contents[length - 2].Length > 1)
            {
                navigate.VersionNo = contents[length - 2].Substring(0, 1);
                // BizType is set to "1" whatever the version character is.
                header.BizType = "1";
                decodeEntity.digit = contents[length - 2].Substring(1);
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

            // Takes the middle four digits and undoes the encoder's padding: "0012" becomes "12",
            // and "0123" becomes "00123".
            decodeEntity.customerId = c3.Substring(1, c3.Length - 2);
            if (decodeEntity.customerId.StartsWith("0")) {
                if (decodeEntity.customerId.StartsWith("00")) {
                    decodeEntity.customerId = decodeEntity.customerId.Substring(2);    
                }
                else{
                    decodeEntity.customerId = "0"+decodeEntity.customerId;
                }
            }
            // Both check values are computed before the version-zero branch, which ignores them.
            String receiveCheckNum = c3.Substring(c3.Length - 1) + c3[0];
            String calCheckNum = Security.CalSecurityCode(decodeEntity.digit + decodeEntity.customerId);


            // Version "0" on either listed host skips the checksum entirely. It sets customer id
            // "100005" and both flags to true, whatever the security code encoded.
            if (navigate.VersionNo == "0")
            {
                if (navigate.Domain == "ac.maker.example" || navigate.Domain == "ac.customer.example")
                {
                    decodeEntity.customerId = "100005";//the first version has a exception customerId
                    success = true;
                    checknum = true;
                    return true;
                }
            }
            

                if (!receiveCheckNum.Equals(calCheckNum))
            {
                checknum = false;
                errorMsg = "校验失败，url非法！";
                // UrlDecode and ParameterDecode both overwrite success with this method's return
                // value, which is false here as well.
                success = false;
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
        /// Without an earlier UrlDecode, navigate.Domain keeps its initial value, so whether the
        /// version-zero exception applies depends on what Navigate starts with.
        /// </summary>
        public void ParameterDecode()
        {
            success = DecodeContent(data);
        }
    }
}
