/*
 * Holds Content-Type strings for JSON, URL-encoded form and multipart bodies; HttpHelper uses the
 * first two.
 */
using System.IO;

namespace cyvavo.utilities {
    public class HttpContentType {
        public const string Json = "application/json";

        public const string Form = "application/x-www-form-urlencoded";

        public const string File = "multipart/form-data";
    }
}
