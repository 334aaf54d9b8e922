/*
 * Contract shared by the decoders CodeManager returns. Success, ErrorMsg and the parsed values
 * mean something only after UrlDecode or ParameterDecode has run.
 */
namespace DRANENEX.Code2D
{
    public interface IDecoderAble
    {
        bool Success
        {
            get;
        }

        bool IsChecknum
        {
            get;
        }

        string ErrorMsg
        {
            get;
        }

        string Data
        {
            get;
        }

        string GetValue(string key);

        Navigate Navigate
        {
            get;
        }

        Header Header
        {
            get;
        }

        DecodeEntity DecodeEntity
        {
            get;
        }

        void UrlDecode();

        void ParameterDecode();
    }
}
