// A stand-in for the token service that TokenAccess calls: not the real sign-in service. It knows
// the app keys and secrets it was started with, checks each request's sign header, and answers
// with a new token, an error body or a refusal.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Newtonsoft.Json;

namespace DRANENEX.Stubs
{
    /// <summary>
    /// Serves POST /OAuth/GetToken on one HttpListener prefix until stopped.
    /// </summary>
    public class TokenServer : IDisposable
    {
        private static readonly string[] SignedHeaders = { "grant_type", "dranenex-sdk-req-uuid", "dranenex-sdk-req-timestamp", "app_key" };

        private readonly HttpListener listener = new HttpListener();
        private readonly IDictionary<string, string> secrets;
        private int requestCount;

        public TokenServer(string prefix, IDictionary<string, string> secrets)
        {
            this.secrets = secrets;
            listener.Prefixes.Add(prefix);
        }

        /// <summary>
        /// How many requests it has taken; each is counted before it is answered.
        /// </summary>
        public int RequestCount
        {
            get { return Volatile.Read(ref requestCount); }
        }

        public void Start()
        {
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            listener.Close();
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                Interlocked.Increment(ref requestCount);
                Answer(context);
            }
        }

        private void Answer(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string secret;
            if (request.HttpMethod != "POST" || request.Url.AbsolutePath != "/OAuth/GetToken")
            {
                Write(context.Response, 404, "text/plain", "not found");
            }
            else if (!secrets.TryGetValue(request.Headers["app_key"] ?? string.Empty, out secret))
            {
                Write(context.Response, 200, "application/json", JsonConvert.SerializeObject(new { error = "invalid_client", error_description = "unknown app_key" }));
            }
            else if (request.Headers["sign"] != Sign(request.Headers, secret))
            {
                Write(context.Response, 401, "text/plain", "sign does not match");
            }
            else
            {
                Write(context.Response, 200, "application/json", JsonConvert.SerializeObject(new { access_token = Guid.NewGuid().ToString("N"), token_type = "bearer", expires_in = 25200 }));
            }
        }

        /// <summary>
        /// The sign a client holding the secret sends for these headers.
        /// </summary>
        private static string Sign(System.Collections.Specialized.NameValueCollection headers, string secret)
        {
            StringBuilder text = new StringBuilder();
            foreach (string name in SignedHeaders)
            {
                text.Append(name).Append(':').Append((headers[name] ?? string.Empty).ToLower()).Append('\n');
            }
            string textHash = Hex(SHA1.Create().ComputeHash(Encoding.UTF8.GetBytes(text.ToString())));
            byte[] requestKey = Hmac(Encoding.UTF8.GetBytes("dranenex" + secret), headers["dranenex-sdk-req-uuid"] ?? string.Empty);
            return Hex(Hmac(requestKey, textHash));
        }

        private static byte[] Hmac(byte[] key, string data)
        {
            using (HMACSHA256 hmac = new HMACSHA256(key))
            {
                return hmac.ComputeHash(Encoding.UTF8.GetBytes(data));
            }
        }

        private static string Hex(byte[] bytes)
        {
            return BitConverter.ToString(bytes).Replace("-", "").ToLower();
        }

        private static void Write(HttpListenerResponse response, int status, string contentType, string body)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            response.StatusCode = status;
            response.ContentType = contentType + "; charset=utf-8";
            response.ContentLength64 = bytes.Length;
            using (Stream output = response.OutputStream)
            {
                output.Write(bytes, 0, bytes.Length);
            }
        }

        /// <summary>
        /// TokenServer.exe PREFIX KEY=SECRET...
        /// </summary>
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.WriteLine("Usage: TokenServer.exe PREFIX KEY=SECRET...   e.g. http://127.0.0.1:5080/ demo-key=demo-secret");
                return 1;
            }
            Dictionary<string, string> secrets = new Dictionary<string, string>();
            for (int i = 1; i < args.Length; i++)
            {
                string[] pair = args[i].Split(new[] { '=' }, 2);
                secrets[pair[0]] = pair.Length == 2 ? pair[1] : string.Empty;
            }
            TokenServer server = new TokenServer(args[0], secrets);
            server.Start();
            Console.WriteLine("Token service stand-in listening on " + args[0]);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
