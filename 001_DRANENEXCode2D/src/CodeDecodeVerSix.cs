/*
 * Decodes and verifies a URL whose query holds a one-character business type, a digit code and a
 * six-character checksum. UrlDecode runs navigation (protocol and host required), header, content
 * and checksum in that order, stopping at the first failure. The header step must come before
 * content, because it sets the expected business type to Default2D.SUPPER8_BIZTYPE. The checksum
 * is the last six hex characters of the MD5 of the URL without its own last six characters,
 * compared in lower case. ParameterDecode decodes only the content and runs no checksum.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace DRANENEX.Code2D
{
    public class CodeDecodeVerSix : IDecoderAble
    {
        //最短的Url参数长度  
        private const int MinParametersLength = 8;

        //校验和的长度
        private const int CheckSumLength = 6;

        //校验和的开始位置
        private const int CheckSumStartIndex = 26;

        //二维码存储的Url地址
        private string _qrCodeUrl;

        //解码是否成功
        private bool _isSuccess = false;

        //校验和是否正常
        private bool _isChecknum = false;

        //错误信息
        private string _errorMsg = string.Empty;

        //网络地址信息
        private Navigate _navigate = new Navigate();

        //数码头信息
        private Header _header = new Header();

        //数码信息
        private DecodeEntity _decodeEntity = new DecodeEntity();

        //参数字典
        private Content _content = new Content();

        
        internal CodeDecodeVerSix(string newUrl)
        {
            // newUrl must not be null. Lower-casing here matters to CheckSum, which lowercases the
            // computed hash and compares it with this URL's own tail.
            _qrCodeUrl = Rule2D.ToLower(newUrl);
        }

        #region IDecoderAble 成员

        #region 属性

        /// <summary>
        /// 是否解码成功
        /// </summary>
        public bool Success
        {
            get { return _isSuccess; }
        }

        /// <summary>
        /// 是否校验解密
        /// </summary> 
        public bool IsChecknum
        {
            get { return _isChecknum; }
        }

        /// <summary>
        /// 错误信息
        /// </summary>
        public string ErrorMsg
        {
            get { return _errorMsg; }
        }


        public string Data
        {
            get { return _qrCodeUrl; }
        }

        /// <summary>
        /// 获取域名信息
        /// </summary>
        /// <returns></returns>
        public Navigate Navigate
        {
            get { return _navigate; }
        }

        /// <summary>
        /// 获取头部信息
        /// </summary>
        /// <returns></returns>
        public Header Header
        {
            get { return _header; }
        }

        public DecodeEntity DecodeEntity
        {
            get { return _decodeEntity; }
        }

        #endregion
        /// <summary>
        /// 通过KEY获取值
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public string GetValue(string key)
        {
            return _content.GetValue(key);
        }

        /// <summary>
        /// Url解码
        /// </summary>
        public void UrlDecode()
        {
            if (string.IsNullOrEmpty(_qrCodeUrl))
            {
                _errorMsg = "url不能为空！";
                _isSuccess = false;
            }
            else if (!DecodeNavigate()) 
            {
                _isSuccess = false;
            }
            else if (!DecodeHeader())
            {
                _isSuccess = false;
            }else if (!DecodeContent())
            {
                _isSuccess = false;
            }else if (!CheckSum())
            {
                _isSuccess = false;
            }

            else _isSuccess = true;
        }

        /// <summary>
        /// 解析Navigate网络寻址
        /// </summary>
        /// <returns></returns>
        private bool DecodeNavigate()
        {
            // Protocol and host must both be non-empty; the port is stored as returned, with no
            // check.
            _navigate.Protocol = UrlHelper.GetProtocol(_qrCodeUrl);
            if (string.IsNullOrEmpty(_navigate.Protocol))
            {
                _errorMsg = "Url 的协议部分丢失或非法 ！";
                return false;
            }

            _navigate.Domain = UrlHelper.GetHostName(_qrCodeUrl);
            if (string.IsNullOrEmpty(_navigate.Domain))
            {
                _errorMsg = "Url 的域名部分丢失或非法 ！";
                return false;
            }

            _navigate.Port = UrlHelper.GetPort(_qrCodeUrl);

            return true;
        }

        /// <summary>
        /// 解码Header头部信息
        /// </summary>
        /// <returns></returns>
        private bool DecodeHeader()
        {
            // Fixed values rather than parsed ones; DecodeContent compares the query's first
            // character against this BizType.
            _header.Security = SecurityEnum.NoneEncrypt;
            _header.BizType = Default2D.SUPPER8_BIZTYPE;

            return true;
        }

        /// <summary>
        /// 解码Content内容字段
        /// </summary>
        private bool DecodeContent()
        {
            string content = UrlHelper.GetPathContent(_qrCodeUrl, "?");

            //? 开头的字符串是需求的内容字段 解码内容信息
            if (!content.StartsWith("?"))
            {
                _errorMsg = "参数部分非法！";
                return false;
            }

            // Strips the '?' so that the parameter string starts with the business-type character.
            return DecodeContent(content.Substring(1));
        }

        /// <summary>
        /// 开放接口给外部的解码方法
        /// </summary>
        public void ParameterDecode()
        {
            // Passes the whole stored string as parameters. _header.BizType is set only by
            // DecodeHeader, so unless UrlDecode ran first, the type test compares against whatever
            // Header starts with.
            _isSuccess = DecodeContent(_qrCodeUrl);
        }


        /// <summary>
        /// 返回的参数字符串解码
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        private bool DecodeContent(string parameters)
        {
            if (parameters.Length < MinParametersLength)
            {
                _errorMsg = string.Format("参数部分的长度 {0} 非法！", parameters.Length);
                return false;
            }
            string bizType = parameters.Substring(0, 1);
            if (bizType != _header.BizType)
            {
                _errorMsg = "不支持的数码类型！";
                return false;
            }
         
            string contentStr = parameters.Substring(1, parameters.Length - 1);
            // Drops the trailing checksum: "6" + "12345" + "a1b2c3" gives contentStr "12345a1b2c3"
            // and digit "12345".
            string decodeStr = contentStr.Substring(0, contentStr.Length - CheckSumLength);
            // Stored under key "1", so GetValue("1") returns the same digit code as
            // DecodeEntity.digit.
            _content.SetValue("1", decodeStr);
            _decodeEntity.digit = decodeStr;

            return true;
        }

        /// <summary>
        /// 进行校验和的验证
        /// </summary>
        /// <returns></returns>
        private bool CheckSum()
        {
            //计算完整Url的Md5值
            string md5Str= EncryptMd5(_qrCodeUrl.Substring(0,_qrCodeUrl.Length-6));

            //取Url里的Md5校验部分的值
            string _checkSumStr = md5Str.Substring(CheckSumStartIndex, CheckSumLength).ToLower();

            //从需要验证的Url里面取校验部分的值
            string _calCheckSumStr = _qrCodeUrl.Substring(_qrCodeUrl.Length - CheckSumLength);

            // The hash covers the lower-cased URL minus its final six characters, which is
            // everything except the embedded checksum. Its uppercase hex tail is lowercased so it
            // can equal the lower-cased URL's tail.
            if (_checkSumStr != _calCheckSumStr)
            {
                _errorMsg = "安全错误：校验没有通过！";
                _isChecknum = false;
                return false;
            }

            // ErrorMsg holds a pass notice on success, so a non-empty ErrorMsg does not by itself
            // mean failure.
            _errorMsg = "安全提示：校验通过！";
            _isChecknum = true;
            return true;
        }

        /// <summary>
        /// 返回Url的Md5值
        /// </summary>
        /// <param name="qrCodeUrl"></param>
        /// <returns></returns>
        private string EncryptMd5(string qrCodeUrl)
        {
            // Each of the 16 hash bytes becomes two uppercase hex digits ("X2"), giving 32
            // characters.
            MD5 md5 = MD5.Create();
            byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(qrCodeUrl));
            string strmd5 = "";
            for (int i = 0; i < hash.Length; i++)
            {
                strmd5 += hash[i].ToString("X2");
            }
            return strmd5;
        }

        #endregion
    }
}
