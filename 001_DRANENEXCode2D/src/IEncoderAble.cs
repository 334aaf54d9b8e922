/*
 * Contract for encoders; check Success and ErrorMsg after calling Data.
 */
namespace DRANENEX.Code2D
{
    public interface IEncoderAble
    {
        bool Success
        {
            get;
        }

        string ErrorMsg
        {
            get;
        }

        string Data();
    }
}
