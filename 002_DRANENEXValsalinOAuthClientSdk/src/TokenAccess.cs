/*
 * Requests an access token by POSTing grant_type=client_credentials to
 * {serviceAddress}/OAuth/GetToken, blocking until the reply arrives. One dictionary of grant type,
 * request uuid, timestamp and app key feeds both the request headers and RequestHeaderRule, so the
 * receiver can rebuild the signature from the headers it gets. A 200 reply is deserialized into
 * TokenResponse; any other status throws with the reply body.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using Newtonsoft.Json;

namespace DRANENEX.Valsalin.OAuth.ClientSdk
{
    /// <summary>
    /// 获取token服务
    /// </summary>
    public static class TokenAccess
    {
        /// <summary>
        /// 获取token
        /// </summary>
        /// <param name="serviceAddress">服务地址</param>
        /// <param name="accessKey">密钥key</param>
        /// <param name="accessSecret">密钥secret</param>
        public static TokenResponse GetVisitToken(string serviceAddress, string accessKey, string accessSecret)
        {
            var client = new HttpClient();
            string datetime = RequestHeaderRule.getGmtTimeStr();
            // 32 hex digits without hyphens ("N" format), new per call, so two requests in the
            // same second still sign differently.
            string authorization_uuid = Guid.NewGuid().ToString("N");
            //加入认证信息
            Dictionary<string, string> sortedParams = new Dictionary<string, string>();
            sortedParams.Add("grant_type", "client_credentials");
            sortedParams.Add(@"dranenex-sdk-req-uuid", authorization_uuid);
            sortedParams.Add(@"dranenex-sdk-req-timestamp", datetime);
            sortedParams.Add("app_key", accessKey);


            foreach (var item in sortedParams)
            {
                client.DefaultRequestHeaders.Add(item.Key, item.Value);
            }
            client.DefaultRequestHeaders.Add("Accept", "text/plain;charset=utf-8");
            RequestHeaderRule rule = new RequestHeaderRule(sortedParams, accessSecret);
            // The secret is passed only to the signer; what goes on the wire is the HMAC-derived
            // signature.
            client.DefaultRequestHeaders.Add("sign", rule.getAuthorizationContent());

            var p = new Dictionary<string, string>();
            p.Add("grant_type", "client_credentials");

            var content = new FormUrlEncodedContent(p);
            var url = string.Format("{0}/OAuth/GetToken", serviceAddress);
            var task = client.PostAsync(url, content);
            // .Result blocks the calling thread until the request completes; network failures
            // surface as AggregateException.
            var result = task.Result;
            if (result.StatusCode == HttpStatusCode.OK)
            {
                string resValue = result.Content.ReadAsStringAsync().Result;
                TokenResponse response = JsonConvert.DeserializeObject<TokenResponse>(resValue);
                return response;
            }
            else
            {
                // Non-200 replies throw a plain Exception carrying the service address and the raw
                // reply body.
                string error_description = result.Content.ReadAsStringAsync().Result;
                throw new Exception(string.Format("获取token异常，请求地址：{0},服务器响应异常：{1}", serviceAddress, error_description));

            }
        }
    }
}
