/*
 * Hands out the simple cipher as an ICryptographicAble, so callers never name the internal
 * SimplyCrypt class.
 */
namespace DRANENEX.QrCode.Cryptographic
{
    /// <summary>
    /// 加解密工厂
    /// </summary>
    public static class CryptographicFactory
    {
        /// <summary>
        /// 创建简单加解密
        /// </summary>
        public static ICryptographicAble CreateSimplyCrypt()
        {
            return new SimplyCrypt();
        }
    }
}
