using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using DRANENEX.Stubs;
using DRANENEX.Valsalin.OAuth.ClientSdk;
using Xunit;

namespace DRANENEX.Tests
{
    /// <summary>
    /// The SDK against the token service stand-in, hosted on a free 127.0.0.1 port for each test.
    /// </summary>
    public class OAuthClientSdkTests : IDisposable
    {
        private readonly TokenServer server;
        private readonly string address;

        public OAuthClientSdkTests()
        {
            // Port 0 makes the system choose a free port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            address = "http://127.0.0.1:" + port;
            server = new TokenServer(address + "/", new Dictionary<string, string> { { "cached-key", "cached-secret" }, { "signed-key", "signed-secret" } });
            server.Start();
        }

        public void Dispose()
        {
            server.Dispose();
        }

        [Fact]
        public void TokenManagerGetsTokenAndCachesIt()
        {
            TokenManager manager = new TokenManager(address, "cached-key", "cached-secret");

            string token = manager.GetToken();

            Assert.NotEmpty(token);
            Assert.Equal(token, manager.GetToken());
            // Two GetToken calls but only one request: the second token is expected to come from
            // the cache.
            Assert.Equal(1, server.RequestCount);
        }

        [Fact]
        public void TokenManagerCarriesTheServiceError()
        {
            TokenManager manager = new TokenManager(address, "unknown-key", "any-secret");

            Assert.Equal(string.Empty, manager.GetToken());
            Assert.Equal("unknown app_key", manager.Message);
        }

        [Fact]
        public void TokenAccessThrowsWithTheRefusalText()
        {
            Exception error = Assert.Throws<Exception>(() => TokenAccess.GetVisitToken(address, "signed-key", "wrong-secret"));

            Assert.Contains("sign does not match", error.Message);
        }

        [Fact]
        public void LocalCacheManagerKeepsAndRemovesValues()
        {
            LocalCacheManager.SetCache("cache-test", "value");
            // An expiry time a minute in the past with a zero TimeSpan is expected to read back as
            // null.
            LocalCacheManager.SetCache("cache-test-expired", "value", DateTime.UtcNow.AddMinutes(-1), TimeSpan.Zero);

            Assert.Equal("value", LocalCacheManager.GetCache("cache-test"));
            Assert.Null(LocalCacheManager.GetCache("cache-test-expired"));
            LocalCacheManager.RemoveAllCache("cache-test");
            Assert.Null(LocalCacheManager.GetCache("cache-test"));
        }
    }
}
