/*
 * Models the token endpoint's JSON reply, filled by property name, plus a TokenType enum.
 */
namespace DRANENEX.Valsalin.OAuth.ClientSdk
{
    public class TokenResponse
    {


        public string error { get; set; }


        public string error_description { get; set; }


        public string access_token { get; set; }
        public string token_type { get; set; }
        public int expires_in { get; set; }
        public bool issuccess
        {
            get
            {
                // Success depends only on error being null or empty; access_token is not checked,
                // so a reply with neither counts as success.
                if (string.IsNullOrEmpty(this.error))
                {
                    return true;
                }
                return false;
            }
        }


    }

    public enum TokenType
    {
        app_token,
        user_token,
        refresh_token
    }
}
