/*
 * Runs HttpHelper and HttpRequestHelp against OneShotServer, an HttpListener on the loopback
 * address that answers one request with a fixed status and body and records its method, raw URL,
 * content type, user agent, X-Token header and body. Each test opens a server, makes one call and
 * compares both the returned text and what the server saw. The server's fields are set inside the
 * listener callback, which runs before the client's call can receive its reply.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using cyvavo.api;
using cyvavo.utilities;
using Xunit;

namespace CyvavoTests;

/// <summary>Answers one real request on 127.0.0.1 and records what arrived.</summary>
sealed class OneShotServer : IDisposable
{
    readonly HttpListener listener = new HttpListener();
    public readonly string Url;
    /// <summary>
    /// Filled in by the request callback and read after the client call returns.
    /// </summary>
    public string Method, RawUrl, ContentType, UserAgent, Token;
    public byte[] Body;

    public OneShotServer(int status, byte[] reply)
    {
        // Binding port 0 makes the OS pick a free port. The probe is stopped so that HttpListener
        // can take the same port.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        // The URL carries a path and a query so that RawUrl shows both reached the server
        // unchanged.
        Url = "http://127.0.0.1:" + port + "/api/x?q=1";
        // BeginGetContext is called once, so the server serves a single request.
        listener.BeginGetContext(ar =>
        {
            HttpListenerContext c = listener.EndGetContext(ar);
            HttpListenerRequest r = c.Request;
            Method = r.HttpMethod; RawUrl = r.RawUrl; ContentType = r.ContentType;
            UserAgent = r.UserAgent; Token = r.Headers["X-Token"];
            var ms = new MemoryStream();
            r.InputStream.CopyTo(ms);
            Body = ms.ToArray();
            c.Response.StatusCode = status;
            // Setting ContentLength64 before writing sends a fixed-length body, so the client
            // reads exactly the reply bytes.
            c.Response.ContentLength64 = reply.Length;
            c.Response.OutputStream.Write(reply, 0, reply.Length);
            c.Response.Close();
        }, null);
    }

    /// <summary>
    /// The default reply mixes CJK and ASCII text, so the client's UTF-8 decoding is exercised.
    /// </summary>
    public OneShotServer(string reply = "答复 ok") : this(200, Encoding.UTF8.GetBytes(reply)) { }

    public string Text => Encoding.UTF8.GetString(Body);

    public void Dispose() => listener.Close();
}

public class CyvavoHttpTests
{
    /// <summary>
    /// Sent as an extra request header, and the server records its value from X-Token.
    /// </summary>
    static readonly Dictionary<string, string> Token = new Dictionary<string, string> { { "X-Token", "t1" } };

    [Fact]
    public void HttpHelper_GetSendsHeadersAndReturnsBody()
    {
        using (var s = new OneShotServer())
        {
            Assert.Equal("答复 ok", new HttpHelper(null, 5, Token).Get(s.Url));
            Assert.Equal("GET", s.Method);
            Assert.Equal("/api/x?q=1", s.RawUrl);
            Assert.Equal("t1", s.Token);
            // The helper sends its own browser-style user agent, and the test checks for a marker
            // inside it.
            Assert.Contains("MSIE 8.0", s.UserAgent);
        }
    }

    [Fact]
    public void HttpHelper_PostJsonSendsBodyTypeAndHeaders()
    {
        using (var s = new OneShotServer())
        {
            Assert.Equal("答复 ok", new HttpHelper(null, 5, Token).PostJson(s.Url, "{\"名\":1}"));
            Assert.Equal("POST", s.Method);
            Assert.Equal("application/json", s.ContentType);
            Assert.Equal("{\"名\":1}", s.Text);
            Assert.Equal("t1", s.Token);
        }
    }

    [Fact]
    public void HttpHelper_PostFormJoinsPairs()
    {
        using (var s = new OneShotServer())
        {
            new HttpHelper(null, 5).PostForm(s.Url, new Dictionary<string, string> { { "a", "1" }, { "b", "x" } });
            Assert.Equal("application/x-www-form-urlencoded", s.ContentType);
            Assert.Equal("a=1&b=x", s.Text);
        }
    }

    // Keys and values went unencoded, so '&', '=', '+' and spaces split or changed the fields.
    [Fact]
    public void HttpHelper_PostFormEncodesPairs()
    {
        using (var s = new OneShotServer())
        {
            new HttpHelper(null, 5).PostForm(s.Url, new Dictionary<string, string> { { "a", "1&b=2" }, { "c d", "x+y" } });
            // Reserved characters come out percent-encoded with lowercase hex, and the space in a
            // key becomes "+", so the server sees two fields, not three.
            Assert.Equal("a=1%26b%3d2&c+d=x%2by", s.Text);
        }
    }

    [Fact]
    public void HttpHelper_PutJsonUsesPut()
    {
        using (var s = new OneShotServer())
        {
            new HttpHelper(null, 5).PutJson(s.Url, "[1]");
            Assert.Equal("PUT", s.Method);
            Assert.Equal("application/json", s.ContentType);
            Assert.Equal("[1]", s.Text);
        }
    }

    [Fact]
    public void HttpHelper_EncodingAppliesBothWays()
    {
        // Encoding.Unicode is UTF-16 little-endian. The reply is raw UTF-16 bytes, and the request
        // body is compared byte for byte below.
        using (var s = new OneShotServer(200, Encoding.Unicode.GetBytes("回")))
        {
            Assert.Equal("回", new HttpHelper(Encoding.Unicode, 5).Post(s.Url, "中", "text/plain"));
            Assert.Equal(Encoding.Unicode.GetBytes("中"), s.Body);
        }
    }

    [Fact]
    public void HttpHelper_ErrorStatusThrows_EmptyUrlSkipsNetwork()
    {
        using (var s = new OneShotServer(500, Encoding.UTF8.GetBytes("boom")))
        {
            // A 500 status surfaces as a WebException whose Response still carries the status
            // code.
            var ex = Assert.Throws<WebException>(() => new HttpHelper(null, 5).Get(s.Url));
            Assert.Equal(HttpStatusCode.InternalServerError, ((HttpWebResponse)ex.Response).StatusCode);
        }
        // An empty URL returns "" without opening a connection.
        Assert.Equal("", new HttpHelper().Get(""));
    }

    [Fact]
    public void HttpRequestHelp_GetReturnsBody()
    {
        using (var s = new OneShotServer())
        {
            Assert.Equal("答复 ok", HttpRequestHelp.CreateGetHttpResponse(s.Url, 5));
            Assert.Equal("GET", s.Method);
            // This helper sends a different, fixed user agent from HttpHelper.
            Assert.Equal("Mozilla/3.0 (compatible; Indy Library)", s.UserAgent);
        }
    }

    [Fact]
    public void HttpRequestHelp_PostDefaultsToJson()
    {
        using (var s = new OneShotServer())
        {
            Assert.Equal("答复 ok", HttpRequestHelp.CreatePostHttpResponse(s.Url, "{\"a\":\"中\"}", 1));
            Assert.Equal("POST", s.Method);
            // No content type is passed, and application/json is what arrives.
            Assert.Equal("application/json", s.ContentType);
            Assert.Equal("{\"a\":\"中\"}", s.Text);
        }
    }
}
