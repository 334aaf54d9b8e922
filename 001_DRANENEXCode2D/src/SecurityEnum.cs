/*
 * Security type stored as the single header digit; the encoder and decoder accept only 0 and 1.
 */
namespace DRANENEX.Code2D
{
    public enum SecurityEnum
    {
        NoneEncrypt = 0,
        AllEncrypt = 1,
    }
}
