/*
 * Keeps one access token per key/secret pair in the process-wide cache and fetches a new one
 * through TokenAccess on a miss. The constructor warms the cache when both credentials are
 * non-empty, and GetToken repeats the same lookup-or-fetch on each call, so either may make a
 * blocking HTTP request. Message holds error_description from the latest fetch and is left
 * unchanged by a cache hit.
 */
using System;

namespace DRANENEX.Valsalin.OAuth.ClientSdk
{
    public class TokenManager
    {
        string _accessKey { get; set; }
        string _accessSecret { get; set; }

        string _serviceAddress { get; set; }
        public TokenManager(string serviceAddress, string accessKey, string accessSecret)
        {
            this._accessKey = accessKey;
            this._accessSecret = accessSecret;
            this._serviceAddress = serviceAddress;

            if (!string.IsNullOrEmpty(accessKey) && !string.IsNullOrEmpty(accessSecret))
            {
                #region 缓存设置
                // The cache key is key and secret concatenated, so managers with the same
                // credentials share one cached token.
                var tokenStr = LocalCacheManager.GetCache(accessKey + accessSecret);
                if (null == tokenStr)
                {
                    TokenResponse response = TokenAccess.GetVisitToken(serviceAddress, accessKey, accessSecret);
                    if (response.issuccess)
                    {
                        string token = response.access_token;
                        // A failed reply or an empty token is not cached, so the next lookup
                        // fetches again.
                        if (!string.IsNullOrEmpty(token))
                        {
                            //设置缓存有效时间7小时，token过期时间7小时
                            LocalCacheManager.SetCache(accessKey + accessSecret, token, DateTime.UtcNow.AddHours(7), new TimeSpan(7, 0, 0));
                        }
                    }
                    // Overwritten after every fetch, whether it succeeded or not.
                    _message = response.error_description;

                }
                #endregion

            }
        }
        private string _message { get; set; }

        public string Message
        {
            get { return _message; }
        }

        /// <summary>
        /// 获取token
        /// </summary>
        public string GetToken()
        {


            string token = string.Empty;
            #region 缓存设置
            var tokenStr = LocalCacheManager.GetCache(_accessKey + _accessSecret);
            if (null == tokenStr)
            {
                TokenResponse response = TokenAccess.GetVisitToken(_serviceAddress, _accessKey, _accessSecret);
                if (response.issuccess)
                {
                    token = response.access_token;
                    if (!string.IsNullOrEmpty(token))
                    {
                        //设置缓存有效时间7小时，token过期时间7小时
                        LocalCacheManager.SetCache(_accessKey + _accessSecret, token, DateTime.UtcNow.AddHours(7), new TimeSpan(7, 0, 0));
                    }
                }
                _message = response.error_description;



            }
            else
            {
                token = tokenStr.ToString();
            }
            #endregion
            // A failed fetch returns an empty string, with Message holding the reason.
            return token;
        }
    }
}
