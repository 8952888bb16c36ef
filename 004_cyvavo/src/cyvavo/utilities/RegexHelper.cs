using System.Text.RegularExpressions;

namespace cyvavo.utilities {
    public class RegexHelper {

        /// <summary>
        /// Singleline lets '.' match newlines; ExplicitCapture makes the unnamed groups
        /// non-capturing.
        /// </summary>
        public static readonly RegexOptions options_replace = RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.Compiled | RegexOptions.Singleline;

        public static readonly Regex html_br = new Regex(@"<br />|<br />", options_replace);
        public static readonly Regex html_anchor = new Regex(@"<a(?:.|\n)*?>|</a>", options_replace);
        public static readonly Regex html_script = new Regex(@"<script(?:.|\n)*?>|</script>", options_replace);
        public static readonly Regex html_note = new Regex(@"<note class=""[(other)(alert)(info)(tool)]+""(?:.|\n)*?>|</note>", options_replace);
        /// <summary>
        /// Matches any tag except the listed inline formatting tags, so replacing matches with ""
        /// keeps only those tags.
        /// </summary>
        public static readonly Regex html_attribues = new Regex(@"<(?:(?!\/?(b|i|u|s|strike|sub|sup|em|strong))[^\>])*\/?>", options_replace);
        public static readonly Regex html_tags = new Regex(@"<(b|i|u|s|strike|sub|sup|em|strong|p|h1|h2|h3|h4|h5|h6|table|tbody|tr|td|th|ul|ol|li|div|span|hr|br|a|pre|code|blockquote|font|script|select|option|embed|object|param)(?:[^\>])*\/?>|</(b|i|u|s|strike|sub|sup|em|strong|p|h1|h2|h3|h4|h5|h6|table|tbody|tr|td|th|ul|ol|li|div|span|hr|br|a|pre|code|blockquote|font|script|select|option|embed|object|param)>", options_replace);
        /// <summary>
        /// Matches only opening tags without attributes, plus closing tags.
        /// </summary>
        public static readonly Regex html_tags_noatrribues = new Regex(@"<(b|i|u|s|strike|sub|sup|em|strong|p|h1|h2|h3|h4|h5|h6|table|tbody|tr|td|th|ul|ol|li|div|span|hr|br|a|font|embed|object|param)>|</(b|i|u|s|strike|sub|sup|em|strong|p|h1|h2|h3|h4|h5|h6|table|tbody|tr|td|th|ul|ol|li|div|span|hr|br|a|pre|code|blockquote|font)>", options_replace);
        public static readonly Regex html_sub_sup = new Regex(@"<(sub|sup)>|</(sub|sup)>", options_replace);
        public static readonly Regex errorEnglishWord = new Regex(@"[a-zA-Z0-9]+[-\/\.][a-zA-Z0-9]+|[a-zA-Z0-9]+", RegexOptions.Compiled);
        public static readonly Regex html_h1 = new Regex(@"<h1(?:.|\n)*?>|</h1>", options_replace);
        public static readonly Regex html_h2 = new Regex(@"<h2(?:.|\n)*?>|</h2>", options_replace);
        public static readonly Regex html_h3 = new Regex(@"<h3(?:.|\n)*?>|</h3>", options_replace);
        /// <summary>
        /// Covers the range from Greek capital alpha to the fullwidth yen sign, which includes CJK
        /// characters and fullwidth punctuation.
        /// </summary>
        public static readonly Regex lang_ch = new Regex(@"[\u0391-\uFFE5]+", RegexOptions.Compiled);
        /// <summary>
        /// 正则表达式，用于将HTML字符实体用UTF8字符替换。
        /// </summary>
        private static readonly Regex[] RegexCharacterEntities;
        /// <summary>
        /// 正则表达式中需要替换的Utf8字符
        /// </summary>
        private static readonly string[] Utf8CharacterEntities;

        /// <summary>
        /// 将HTML字符实体用UTF8字符替换掉。
        /// </summary>
        /// <param name="html">包含HTML字符实体的字符串。</param>
        /// <returns>Unicode字符字符串。</returns>
        public static string ReplaceHtmlCharacterEntities(string html) {
            // The replacements run in table order, so an earlier entry's output can be matched
            // again by a later pattern.
            for (int i = 0; i < RegexCharacterEntities.Length; i++) {
                html = RegexCharacterEntities[i].Replace(html, Utf8CharacterEntities[i]);
            }

            return html;
        }


        static RegexHelper() {
            string list = "1161=&#39;;" + "916128=&sim;;" + "1470=&amp;;" + "472=&iexcl;;" + "6016=&part;;" + "8836=&empty;;" + "8734=&infin;;" + "473=&cent;;" + "1520=&Omicron;;" + "1522=&Pi;;" + "1596=&micro;;" + "1571=&reg;;" + "916133=&rarr;;" + "1020=&ouml;;" + "1060=&Ugrave;;" + "1009=&oacute;;" + "1066=&Aring;;" + "1021=&ocirc;;" + "1044=&Otilde;;" + "1053=&Zeta;;" + "1120=&Lambda;;" + "198=&yen;;" + "1052=&Vuml;;" + "1026=&Uuml;;" + "8501=&alefsym;;" + "1046=&Ouml;;" + "1023=&Ucirc;;" + "1019=&Iuml;;" + "1527=&Omega;;" + "1505=&aacute;;" + "1065=&Auml;;" + "1025=&Ugrave;;" + "1016=&Ecirc;;" + "182=&delta;;" + "471=&curren;;" + "1018=&Igrave;;" + "1010=&Ocirc;;" + "1529=&psi;;" + "1059=&Oslash;;" + "1536=&euro;;" + "1022=&Uacute;;" + "201=&trade;;" + "1528=&omega;;" + "1077=&atilde;;" + "193=&uarr;;" + "1018=&Igrave;;" + "196=&larr;;" + "1138=&nu;;" + "1530=&thetasym;;" + "1518=&Rho;;" + "916122=&crarr;;" + "1516=&Psi;;" + "847=&prop;;" + "1035=&Atilde;;" + "970=&dagger;;" + "1093=&agrave;;" + "1519=&Sigma;;" + "1531=&upsih;;" + "1514=&Omega;;" + "1118=&kappa;;" + "182=&loz;;" + "1530=&theta;;" + "1056=&Thorn;;" + "1117=&iota;;" + "916157=&sub;;" + "1517=&Tau;;" + "1560=&szlig;;" + "1108=&ecirc;;" + "177=&laquo;;" + "1539=&rsaquo;;" + "1567=&sect;;" + "8756=&there4;;" + "1552=&divide;;" + "1000=&Icirc;;" + "183=&lArr;;" + "182=&spades;;" + "402=&fnof;;" + "1043=&Ograve;;" + "1547=&acute;;" + "1533=&rlm;;" + "916134=&harr;;" + "1064=&Aacute;;" + "1542=&laquo;;" + "916155=&cap;;" + "1567=&not;;" + "1571=&trade;;" + "163=&pound;;" + "1051=&Ubruml;;" + "1022=&Ucirc;;" + "247=&macr;;" + "1519=&sigmaf;;" + "914=&Beta;;" + "976=&beta;;" + "8747=&int;;" + "1105=&ccedil;;" + "1569=&AElig;;" + "949=&epsilon;;" + "1015=&Iuml;;" + "1532=&lsaquo;;" + "1044=&ordm;;" + "810=&permil;;" + "181=&hearts;;" + "461=&bull;;" + "982=&pi;;" + "916158=&sup;;" + "949=&sigma;;" + "928=&Phi;;" + "1108=&acirc;;" + "929=&Rho;;" + "8745=&cap;;" + "452=&mdash;;" + "1077=&auml;;" + "1527=&pound;;" + "197=&rarr;;" + "1103=&igrave;;" + "486=&sup1;;" + "9040=&lceil;;" + "1051=&ugrave;;" + "1076=&icirc;;" + "8364=&euro;;" + "1122=&mu;;" + "8838=&sube;;" + "1610=&divide;;" + "1540=&deg;;" + "1558=&times;;" + "1526=&aacute;;" + "1592=&ucirc;;" + "1529=&cent;;" + "1584=&THORN;;" + "476=&shy;;" + "1612=&frac14;;" + "916132=&harr;;" + "1111=&euml;;" + "1095=&aring;;" + "1096=&aelig;;" + "1035=&oslash;;" + "1545=&ordf;;" + "9042=&rfloor;;" + "935=&Chi;;" + "355=&times;;" + "1111=&ieurml;;" + "1066=&Acirc;;" + "1027=&Ucurml;;" + "1565=&ordm;;" + "1553=&frac12;;" + "8866=&perp;;" + "188=&rsquo;;" + "1556=&larr;;" + "1047=&Ecirc;;" + "252=&cent;;" + "1557=&uarr;;" + "1043=&igrave;;" + "1578=&shy;;" + "1579=&uml;;" + "201=&euml;;" + "203=&iuml;;" + "1540=&sup3;;" + "202=&auml;;" + "1606=&acute;;" + "1548=&raquo;;" + "1067=&Eacute;;" + "1107=&iecur;;" + "977=&rarrw;;" + "1485=&agrave;;" + "1595=&uarrw;;" + "1534=&rsaquo;;";
            // Entries are separated by newlines. "&amp;" is deleted first, so that entity name
            // never becomes a pattern.
            string[] strs = list.Replace("&amp;", "").Replace("\r", "").Split('\n');
            RegexCharacterEntities = new Regex[strs.Length];
            Utf8CharacterEntities = new string[strs.Length];
            for (int i = 0; i < strs.Length; i++) {
                // After semicolons are removed, each entry must give at least three '&'-separated
                // parts, or this throws an IndexOutOfRangeException. Part 0 is the replacement
                // text, and parts 1 and 2 are two entity names matched without regard to case.
                string[] strs1 = strs[i].Replace(";", "").Split('&');
                string pattern = @"&(" + strs1[1].Trim() + "|" + strs1[2].Trim() + ");";
                // Patterns are compiled once here in the static constructor; an exception here
                // makes the whole type unusable.
                RegexCharacterEntities[i] = new Regex(pattern, RegexOptions.IgnoreCase | RegexOptions.Compiled);
                Utf8CharacterEntities[i] = strs1[0];
            }

        }
    }

}
