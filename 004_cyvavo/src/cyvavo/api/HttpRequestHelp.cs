/*
 * Sends blocking HTTP GET and POST requests through HttpWebRequest and returns the whole response
 * body as UTF-8 text. Both methods send the same User-Agent and turn a timeout in seconds into
 * milliseconds. For an https URL, the POST method first installs CheckValidationResult as the
 * process-wide certificate callback and switches to HTTP/1.0. The GET method changes neither.
 */
using System;
using System.Net;
using System.Text;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;

namespace cyvavo.api
{
    public class HttpRequestHelp
    {
        /// <summary>
        /// Sent as the User-Agent header on every request that either method builds.
        /// </summary>
        static readonly string UserAgent = "Mozilla/3.0 (compatible; Indy Library)";
        /// <summary>
        /// 创建GET方式的HTTP请求  
        /// </summary>
        /// <param name="url"></param>
        /// <param name="timeoutSec"></param>
        /// <returns></returns>
        public static string CreateGetHttpResponse(string url, int timeoutSec)
        {
            Encoding encoding = Encoding.UTF8;
            HttpWebRequest req = WebRequest.Create(url) as HttpWebRequest;
            req.Method = "GET";
            req.UserAgent = UserAgent;
            // Timeout is in milliseconds, so a timeoutSec of 60 becomes 60000.
            req.Timeout = timeoutSec * 1000;

            string content = string.Empty; 
            // GetResponse throws WebException on protocol errors and non-success status codes, so
            // a body is returned only for a successful response.
            using (HttpWebResponse rsp = (HttpWebResponse)req.GetResponse())
            {
                using (var sr = new StreamReader(rsp.GetResponseStream(), encoding))
                {
                    content = sr.ReadToEnd().ToString();
                }
                return content;
            }
        }

        /// <summary>  
        /// 创建POST方式的HTTP请求  
        /// </summary> 
        /// <param name="url"></param>
        /// <param name="parameters"></param>
        /// <param name="timeoutSec"></param>
        /// <param name="contentType"></param>
        /// <returns></returns>
        public static string CreatePostHttpResponse(string url, string parameters, int timeoutSec=60, string contentType= "application/json")
        {
            HttpWebRequest req = null;
            if (url.StartsWith("https", StringComparison.OrdinalIgnoreCase))
            {
                //对服务端的证书进行有效性校验
                ServicePointManager.ServerCertificateValidationCallback=new RemoteCertificateValidationCallback(CheckValidationResult);
                req = WebRequest.Create(url) as HttpWebRequest;
                // Only https POSTs are sent as HTTP/1.0. Plain http keeps the default version.
                req.ProtocolVersion = HttpVersion.Version10;
            }
            else
            {
                req = WebRequest.Create(url) as HttpWebRequest;
            }
            req.Method = "POST";
            req.ContentType = contentType;
            req.UserAgent = UserAgent;
            req.Timeout = timeoutSec * 1000;
            //拼参数字符串  
            StringBuilder builder = new StringBuilder(); 
            builder.Append(parameters); 
            byte[] bytesToPost = Encoding.UTF8.GetBytes(builder.ToString());

            //发送请求  
            using (Stream rs = req.GetRequestStream())
            {
                // The request stream has to be written and closed before GetResponse is called.
                rs.Write(bytesToPost, 0, bytesToPost.Length);
            }
            //接收响应  
            string content = string.Empty;
            using (HttpWebResponse rps = (HttpWebResponse)req.GetResponse())
            {
                using (var sr = new StreamReader(rps.GetResponseStream(), Encoding.UTF8))
                {
                    content = sr.ReadToEnd().ToString();
                }
                return content;
            }
        }
        private static bool CheckValidationResult(object obj, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
        {
            // Accepts the server certificate only when no SslPolicyErrors flag is set.
            return errors == SslPolicyErrors.None;
        }
    }
}
