/*
 * Keeps precompiled regular expressions for finding HTML tags and runs of words or characters, and
 * turns HTML character entities into the characters they stand for. The static constructor parses
 * one newline-separated table into two parallel arrays, holding a compiled pattern and its
 * replacement text at each index. ReplaceHtmlCharacterEntities applies those pairs in table order.
 * Everything is static and built once, before the first use of the class.
 */
using System.Text.RegularExpressions;

namespace cyvavo.utilities {
    public class RegexHelper {

        /// <summary>
        /// Static field initializers run in source order, so this field must stay above the
        /// patterns that use it. Moved below them, those patterns would be built with no options.
        /// </summary>
        public static readonly RegexOptions options_replace = RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.Compiled | RegexOptions.Singleline;

        /// <summary>
        /// Matches only these two spellings, ignoring case; &lt;br/&gt; without the space is not
        /// matched.
        /// </summary>
        public static readonly Regex html_br = new Regex(@"<br>|<br />", options_replace);
        /// <summary>
        /// Matches an opening tag with its attributes up to the first '&gt;', and a closing
        /// &lt;/a&gt;. There is no boundary after the name, so tags such as &lt;abbr&gt; also
        /// match.
        /// </summary>
        public static readonly Regex html_anchor = new Regex(@"<a(?:.|\n)*?>|</a>", options_replace);
        public static readonly Regex html_script = new Regex(@"<script(?:.|\n)*?>|</script>", options_replace);
        public static readonly Regex html_note = new Regex(@"<note class=""(other|alert|info|tool)""(?:.|\n)*?>|</note>", options_replace);
        /// <summary>
        /// Matches any tag whose name is not one of the listed inline ones. &lt;p class=x&gt;
        /// matches, while &lt;b&gt; and &lt;/strong&gt; do not; &lt;br&gt; matches because \b fails
        /// right after its b.
        /// </summary>
        public static readonly Regex html_attribues = new Regex(@"<(?!\/?(b|i|u|s|strike|sub|sup|em|strong)\b)[^\>]*\/?>", options_replace);
        public static readonly Regex html_tags = new Regex(@"<(b|i|u|s|strike|sub|sup|em|strong|p|h1|h2|h3|h4|h5|h6|table|tbody|tr|td|th|ul|ol|li|div|span|hr|br|a|pre|code|blockquote|font|script|select|option|embed|object|param)(?:[^\>])*\/?>|</(b|i|u|s|strike|sub|sup|em|strong|p|h1|h2|h3|h4|h5|h6|table|tbody|tr|td|th|ul|ol|li|div|span|hr|br|a|pre|code|blockquote|font|script|select|option|embed|object|param)>", options_replace);
        /// <summary>
        /// Matches only bare tags with no attributes or spaces, such as &lt;p&gt; or &lt;/td&gt;.
        /// </summary>
        public static readonly Regex html_tags_noatrribues = new Regex(@"<(b|i|u|s|strike|sub|sup|em|strong|p|h1|h2|h3|h4|h5|h6|table|tbody|tr|td|th|ul|ol|li|div|span|hr|br|a|font|embed|object|param)>|</(b|i|u|s|strike|sub|sup|em|strong|p|h1|h2|h3|h4|h5|h6|table|tbody|tr|td|th|ul|ol|li|div|span|hr|br|a|pre|code|blockquote|font)>", options_replace);
        public static readonly Regex html_sub_sup = new Regex(@"<(sub|sup)>|</(sub|sup)>", options_replace);
        /// <summary>
        /// Case-sensitive and built without the shared options. In "v1.2.3" it matches v1.2 and
        /// then 3, because each match takes at most one joining '-', '/' or '.'.
        /// </summary>
        public static readonly Regex errorEnglishWord = new Regex(@"[a-zA-Z0-9]+[-\/\.][a-zA-Z0-9]+|[a-zA-Z0-9]+", RegexOptions.Compiled);
        public static readonly Regex html_h1 = new Regex(@"<h1(?:.|\n)*?>|</h1>", options_replace);
        public static readonly Regex html_h2 = new Regex(@"<h2(?:.|\n)*?>|</h2>", options_replace);
        public static readonly Regex html_h3 = new Regex(@"<h3(?:.|\n)*?>|</h3>", options_replace);
        /// <summary>
        /// Matches runs of characters from U+0391 to U+FFE5, a range that holds Greek and Cyrillic
        /// letters, CJK ideographs and full-width forms.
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
            // No replacement text contains '&', so one pass cannot create a new entity for a later
            // pattern to decode. Numeric entities match only the exact decimal forms in the table,
            // and a null html throws ArgumentNullException from Regex.Replace.
            for (int i = 0; i < RegexCharacterEntities.Length; i++) {
                html = RegexCharacterEntities[i].Replace(html, Utf8CharacterEntities[i]);
            }

            return html;
        }


        static RegexHelper() {
            // Each line holds the character, then its named entity, then its decimal entity.
            string list = "'&apos;&#39;\n" + "∼&sim;&#8764;\n" + "¡&iexcl;&#161;\n" + "∂&part;&#8706;\n" + "∅&empty;&#8709;\n" + "∞&infin;&#8734;\n" + "¢&cent;&#162;\n" + "Ο&Omicron;&#927;\n" + "Π&Pi;&#928;\n" + "µ&micro;&#181;\n" + "®&reg;&#174;\n" + "→&rarr;&#8594;\n" + "ö&ouml;&#246;\n" + "Ù&Ugrave;&#217;\n" + "ó&oacute;&#243;\n" + "Å&Aring;&#197;\n" + "ô&ocirc;&#244;\n" + "Õ&Otilde;&#213;\n" + "Ζ&Zeta;&#918;\n" + "Λ&Lambda;&#923;\n" + "¥&yen;&#165;\n" + "Ü&Uuml;&#220;\n" + "ℵ&alefsym;&#8501;\n" + "Ö&Ouml;&#214;\n" + "Û&Ucirc;&#219;\n" + "Ï&Iuml;&#207;\n" + "Ω&Omega;&#937;\n" + "á&aacute;&#225;\n" + "Ä&Auml;&#196;\n" + "Ê&Ecirc;&#202;\n" + "δ&delta;&#948;\n" + "¤&curren;&#164;\n" + "Ì&Igrave;&#204;\n" + "Ô&Ocirc;&#212;\n" + "ψ&psi;&#968;\n" + "Ø&Oslash;&#216;\n" + "€&euro;&#8364;\n" + "Ú&Uacute;&#218;\n" + "™&trade;&#8482;\n" + "ω&omega;&#969;\n" + "ã&atilde;&#227;\n" + "↑&uarr;&#8593;\n" + "←&larr;&#8592;\n" + "ν&nu;&#957;\n" + "ϑ&thetasym;&#977;\n" + "Ρ&Rho;&#929;\n" + "↵&crarr;&#8629;\n" + "Ψ&Psi;&#936;\n" + "∝&prop;&#8733;\n" + "Ã&Atilde;&#195;\n" + "†&dagger;&#8224;\n" + "à&agrave;&#224;\n" + "Σ&Sigma;&#931;\n" + "ϒ&upsih;&#978;\n" + "κ&kappa;&#954;\n" + "◊&loz;&#9674;\n" + "θ&theta;&#952;\n" + "ι&iota;&#953;\n" + "⊂&sub;&#8834;\n" + "Τ&Tau;&#932;\n" + "ß&szlig;&#223;\n" + "ê&ecirc;&#234;\n" + "«&laquo;&#171;\n" + "›&rsaquo;&#8250;\n" + "§&sect;&#167;\n" + "∴&there4;&#8756;\n" + "÷&divide;&#247;\n" + "Î&Icirc;&#206;\n" + "⇐&lArr;&#8656;\n" + "♠&spades;&#9824;\n" + "ƒ&fnof;&#402;\n" + "Ò&Ograve;&#210;\n" + "´&acute;&#180;\n" + "\u200F&rlm;&#8207;\n" + "↔&harr;&#8596;\n" + "Á&Aacute;&#193;\n" + "∩&cap;&#8745;\n" + "¬&not;&#172;\n" + "£&pound;&#163;\n" + "¯&macr;&#175;\n" + "ς&sigmaf;&#962;\n" + "Β&Beta;&#914;\n" + "β&beta;&#946;\n" + "∫&int;&#8747;\n" + "ç&ccedil;&#231;\n" + "Æ&AElig;&#198;\n" + "ε&epsilon;&#949;\n" + "‹&lsaquo;&#8249;\n" + "º&ordm;&#186;\n" + "‰&permil;&#8240;\n" + "♥&hearts;&#9829;\n" + "•&bull;&#8226;\n" + "π&pi;&#960;\n" + "⊃&sup;&#8835;\n" + "σ&sigma;&#963;\n" + "Φ&Phi;&#934;\n" + "â&acirc;&#226;\n" + "—&mdash;&#8212;\n" + "ä&auml;&#228;\n" + "ì&igrave;&#236;\n" + "¹&sup1;&#185;\n" + "⌈&lceil;&#8968;\n" + "ù&ugrave;&#249;\n" + "î&icirc;&#238;\n" + "μ&mu;&#956;\n" + "⊆&sube;&#8838;\n" + "°&deg;&#176;\n" + "×&times;&#215;\n" + "û&ucirc;&#251;\n" + "Þ&THORN;&#222;\n" + "\u00AD&shy;&#173;\n" + "¼&frac14;&#188;\n" + "ë&euml;&#235;\n" + "å&aring;&#229;\n" + "æ&aelig;&#230;\n" + "ø&oslash;&#248;\n" + "ª&ordf;&#170;\n" + "⌋&rfloor;&#8971;\n" + "Χ&Chi;&#935;\n" + "Â&Acirc;&#194;\n" + "½&frac12;&#189;\n" + "⊥&perp;&#8869;\n" + "’&rsquo;&#8217;\n" + "¨&uml;&#168;\n" + "ï&iuml;&#239;\n" + "³&sup3;&#179;\n" + "»&raquo;&#187;\n" + "É&Eacute;&#201;";
            // Entries are separated by newlines. "&amp;" is deleted first, so that entity name
            // never becomes a pattern.
            string[] strs = list.Replace("&amp;", "").Replace("\r", "").Split('\n');
            // A malformed entry makes this constructor throw. Every later use of RegexHelper,
            // including the plain patterns above, then fails with TypeInitializationException.
            RegexCharacterEntities = new Regex[strs.Length];
            Utf8CharacterEntities = new string[strs.Length];
            for (int i = 0; i < strs.Length; i++) {
                // After semicolons are removed, each entry must give at least three '&'-separated
                // parts, or this throws an IndexOutOfRangeException. Part 0 is the replacement
                // text, and parts 1 and 2 are two entity names, matched with their case as HTML
                // names them (&Omega; and &omega; differ).
                string[] strs1 = strs[i].Replace(";", "").Split('&');
                // For the line ¥&yen;&#165; the split gives ["¥", "yen", "#165"], so the pattern
                // is &(yen|#165); and the replacement is ¥.
                string pattern = @"&(" + strs1[1].Trim() + "|" + strs1[2].Trim() + ");";
                RegexCharacterEntities[i] = new Regex(pattern, RegexOptions.Compiled);
                Utf8CharacterEntities[i] = strs1[0];
            }

        }
    }

}
