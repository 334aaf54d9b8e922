namespace DRANENEX.QrCode.Cryptographic
{
    /// <summary>
    /// 数码加解密接口
    /// </summary>
    public interface ICryptographicAble
    {
        /// <summary>
        /// 加密
        /// </summary>
        string EncryptStr(string str);

        /// <summary>
        /// 解密
        /// </summary>
        string DecryptStr(string str);
    }
}
