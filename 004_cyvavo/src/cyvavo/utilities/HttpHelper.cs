/*
 * Sends HTTP GET, POST and PUT requests through HttpWebRequest and returns the response body as a
 * string. Each public method builds its request through a private HttpRequest overload and writes
 * any body in the instance encoding. It then reads the reply through HttpResponse with that same
 * encoding. The instance fields set the timeout and the extra headers, so one helper can serve
 * many calls to the same service.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Web;
namespace cyvavo.utilities {
    public class HttpHelper {
        public readonly string userAgent;
        public Encoding encoding;
        /// <summary>
        /// Seconds; HttpRequest multiplies this by 1000 for HttpWebRequest.Timeout, so the default
        /// 60 becomes 60000 ms.
        /// </summary>
        public int timeoutSec;
        /// <summary>
        /// Added with Headers.Add, which throws ArgumentException for headers that HttpWebRequest
        /// sets through properties, such as Content-Type or User-Agent.
        /// </summary>
        public IDictionary<string, string> headers;

        public HttpHelper(Encoding _encoding = null, int _timeoutSec = 60, IDictionary<string, string> _header = null) {
            userAgent = @"Mozilla/4.0 (compatible; MSIE 8.0; Windows NT 5.2; Trident/4.0; .NET4.0E; .NET CLR 2.0.50727; .NET CLR 3.0.30729; .NET CLR 3.5.30729)";
            encoding = _encoding ?? Encoding.UTF8;
            timeoutSec = _timeoutSec;
            headers = _header;

        }


        #region HTTPS场景
        /// <summary>
        /// Accepts a server certificate only when the platform reported no policy errors for it.
        /// </summary>
        private bool ValidateServerCertificate(
              object sender,
              X509Certificate certificate,
              X509Chain chain,
              System.Net.Security.SslPolicyErrors sslPolicyErrors) {
            return sslPolicyErrors == SslPolicyErrors.None;
        }
        #endregion

        private string HttpResponse(HttpWebRequest httpRequest) {
            string resultString = string.Empty;
            // GetResponse throws WebException for error status codes, so the body of a 4xx or 5xx
            // reply is not returned here.
            using (HttpWebResponse httpResponse = (HttpWebResponse)httpRequest.GetResponse()) {
                using (StreamReader streamReader = new StreamReader(httpResponse.GetResponseStream(), encoding)) {
                    resultString = streamReader.ReadToEnd().ToString();
                }
                return resultString;
            }
        }
        private HttpWebRequest HttpRequest(string url, HttpMethod method, string contentType) {
            HttpWebRequest request = null;
            if (url.StartsWith("https", StringComparison.OrdinalIgnoreCase)) {
                // The callback is set on the static ServicePointManager, so it applies to every
                // HTTPS request in the process, not only this one. HTTP/1.0 is requested only for
                // https URLs.
                ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(ValidateServerCertificate);
                request = WebRequest.Create(url) as HttpWebRequest;
                request.ProtocolVersion = HttpVersion.Version10;
            } else {
                request = WebRequest.Create(url) as HttpWebRequest;
            }
            request.Method = method.Method;
            request.ContentType = contentType;
            request.UserAgent = userAgent;
            request.Timeout = timeoutSec * 1000;
            return request;
        }

        private HttpWebRequest HttpRequest(string url, string contentType) {
            // Every POST builds its request here, so the instance headers are added to each one.
            // PutJson uses the three-argument overload and does not get them.
            HttpWebRequest request = HttpRequest(url, HttpMethod.Post, contentType);
            if (headers != null) {
                foreach (var name in headers.Keys) {
                    request.Headers.Add(name, headers[name]);
                }
            }
            return request;
        }



        public string Get(string url) {
            // A null or empty url returns an empty string without sending anything.
            if (string.IsNullOrEmpty(url)) {
                return string.Empty;
            } else {
                HttpWebRequest httpRequest = HttpRequest(url, HttpMethod.Get, "");
                if (headers != null) {
                    foreach (var name in headers.Keys) {
                        httpRequest.Headers.Add(name, headers[name]);
                    }
                }
                return HttpResponse(httpRequest);
            }
        }

        public string Post(string url, string parameters, string contentType) {

            HttpWebRequest httpRequest = HttpRequest(url, contentType);
            StringBuilder buffer = new StringBuilder();
            // A null parameters string appends nothing, so the request goes out with an empty
            // body.
            buffer.Append(parameters);
            byte[] data = encoding.GetBytes(buffer.ToString());
            using (Stream stream = httpRequest.GetRequestStream()) {
                stream.Write(data, 0, data.Length);
            }
            return HttpResponse(httpRequest);
        }

        public string PostForm(string url, IDictionary<string, string> parameters) {
            HttpWebRequest httpRequest = HttpRequest(url, HttpContentType.Form);
            // With no parameters the request stream is never opened, and the POST is sent without
            // a body. Pairs follow the dictionary's enumeration order: {a: "x y", b: "1"} gives
            // a=x+y&b=1, because UrlEncode turns a space into '+'.
            if (!(parameters == null || parameters.Count == 0)) {
                StringBuilder buffer = new StringBuilder();
                int i = 0;
                foreach (string key in parameters.Keys) {
                    if (i > 0) {
                        // Keys and values are URL-encoded in the helper's encoding, so '&' or '='
                        // inside a value stays part of it.
                        buffer.AppendFormat("&{0}={1}", HttpUtility.UrlEncode(key, encoding), HttpUtility.UrlEncode(parameters[key], encoding));
                    } else {
                        buffer.AppendFormat("{0}={1}", HttpUtility.UrlEncode(key, encoding), HttpUtility.UrlEncode(parameters[key], encoding));
                    }
                    i++;
                }
                byte[] data = encoding.GetBytes(buffer.ToString());
                using (Stream stream = httpRequest.GetRequestStream()) {
                    stream.Write(data, 0, data.Length);
                }
            }
            return HttpResponse(httpRequest);
        }

        public string PostJson(string url, string json) {
            return Post(url, json, HttpContentType.Json);
        }

        public string PutJson(string url, string json) {
            // Handles the body as Post does, but with the PUT method.
            HttpWebRequest httpRequest = HttpRequest(url, HttpMethod.Put, HttpContentType.Json);
            StringBuilder buffer = new StringBuilder();
            buffer.Append(json);
            byte[] data = encoding.GetBytes(buffer.ToString());
            using (Stream stream = httpRequest.GetRequestStream()) {
                stream.Write(data, 0, data.Length);
            }
            return HttpResponse(httpRequest);
        }
    }
}
