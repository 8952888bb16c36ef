/*
 * Rewrites SQL text by finding the select, from and order by keywords and adding ROW_NUMBER
 * paging, count or top clauses. Also encodes and hashes text: MD5 hex, a JavaScript-style escape,
 * AES in ECB mode, Base64, and GZip wrapped in Base64. Formats values for display as Chinese
 * financial numerals for amounts and dates, strips HTML to text, finds the next number for codes
 * that end in digits, and picks fallbacks for empty values. The methods are static and share no
 * state. The string Compress and Decompress overloads wrap the byte-array ones, and the date
 * numeral methods all go through GetBigNum.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using System.Text.RegularExpressions;
using System.ComponentModel;
using System.Globalization;

namespace cyvavo.utilities
{
    public class StringHelper
    {
        public static string GetPageSql(string Sql)
        {
            string strSqlPage = "";
            Regex regex = new Regex(@"\bfrom\b", RegexOptions.IgnoreCase);
            Match ma = regex.Match(Sql);
            if (!ma.Success)
                throw new WarningException(@"对不起，语句错误！");
            // The character just before from is dropped, on the expectation that it is whitespace;
            // a from at index 0 gives a length of -1 and Substring throws.
            string strSqlLeft = Sql.Substring(0, ma.Index - 1);
            string strSqlRight = Sql.Substring(ma.Index);
            // The numbering orders by LSEditDate, so the wrapped rows must expose a column of that
            // name.
            string strSqlRecore = @"(select ROW_NUMBER() over (order by LSEditDate desc) as id,";
            regex = new Regex(@"\bselect\b", RegexOptions.IgnoreCase);
            // If no whole-word select is found, Index and Length are 0 and the whole left part is
            // kept as the column list.
            ma = regex.Match(strSqlLeft);
            strSqlPage = @"select * from " + strSqlRecore + strSqlLeft.Substring(ma.Index + ma.Length) + " " + strSqlRight + @")as temptable";
            strSqlPage = @"select * from (" + strSqlPage + @") temp where temp.id between @P{0} and @P{1}";
            return strSqlPage;
        }
        public static string GetTotalSql(string Sql, bool ThowException)
        {
            // Builds a count query from the text between the first from and the order by clause.
            // Example: select a from t where x=1 order by a gives select count(*) as icount from t
            // where x=1. The keyword searches are culture-invariant, case-insensitive substring
            // matches with no word boundaries.
            CompareInfo cp = CultureInfo.InvariantCulture.CompareInfo;
            int from = cp.IndexOf(Sql, @"from", CompareOptions.IgnoreCase);
            int select = cp.IndexOf(Sql, "select", CompareOptions.IgnoreCase);
            int subfrom = cp.IndexOf(Sql, "from", from + 6, CompareOptions.IgnoreCase);
            while (subfrom > -1 && subfrom < select)
            {
                select = cp.IndexOf(Sql, "select", select + 4, CompareOptions.IgnoreCase);
                subfrom = cp.IndexOf(Sql, "from", subfrom + 6, CompareOptions.IgnoreCase);
            }
            Sql = Sql.Substring(from);
            int order = cp.IndexOf(Sql, @"order by", CompareOptions.IgnoreCase);
            // An order by clause is required; without one the call throws or returns an empty
            // string, depending on ThowException.
            if (order < 0)
                if (ThowException)
                    throw new WarningException(@"对不起，语句错误！");
                else
                    return "";
            else
                return @"select count(*) as icount " + Sql.Substring(0, order - 1);
        }
        public static string GetTopSql(string Sql, int iCount)
        {
            string strSqlPage = "";
            // The pattern has no leading word boundary, and any text before the match is
            // discarded. Example: select a from t with 10 gives select top 10  a from t, keeping
            // the original space after select.
            Regex regex = new Regex(@"select\b", RegexOptions.IgnoreCase);
            Match ma = regex.Match(Sql);
            if (!ma.Success)
                throw new WarningException(@"对不起，语句错误！");
            strSqlPage = @"select top " + iCount + " " + Sql.Substring(ma.Index + ma.Length);
            return strSqlPage;
        }


        public static int GetHashCode(string str)
        {
            // Polynomial hash with base 131 over the UTF-16 code units, from first to last. In the
            // default unchecked context the product wraps, and the final mask clears the sign bit,
            // so the result is between 0 and int.MaxValue. Example: ab gives 97*131+98 = 12805,
            // and an empty string gives 0.
            int intHash = 131;
            int retVal = 0;
            int n;
            n = str.ToCharArray().Length;
            char[] key = str.ToCharArray();
            while (n > 0)
            {
                retVal = (retVal * intHash) + key[key.Length - n];
                n--;
            }
            return (retVal & 0x7FFFFFFF);
        }
        /// <summary>
        /// Md5加密
        /// </summary>
        /// <param name="str">需要加密字符串</param>
        /// <returns>加密结果</returns>
        public static string GetMD5(string str)
        {
            string pwd = "";
            MD5 md5 = System.Security.Cryptography.MD5.Create();//实例化一个md5对像
            // 加密后是一个字节类型的数组，这里要注意编码UTF8/Unicode等的选择　
            byte[] s = md5.ComputeHash(Encoding.UTF8.GetBytes(str));
            // Each digest byte becomes two uppercase hex digits, so the 16-byte MD5 result is a
            // 32-character string.
            for (int i = 0; i < s.Length; i++)
            {
                pwd = pwd + s[i].ToString("X2");
            }
            return pwd;
        }


        public static string Escape(string s)
        {
            StringBuilder sb = new StringBuilder();
            // Encoding.Unicode is UTF-16 little-endian, so each pair holds the low byte first and
            // ba[i + 1] is the high byte of the code unit.
            byte[] ba = Encoding.Unicode.GetBytes(s);
            for (int i = 0; i < ba.Length; i += 2)
            {
                if (ba[i + 1] == 0)
                {
                    // Digits, @, A-Z, a-z and * + - . / _ pass through unchanged. Other code units
                    // below 256 become %XX, so a space becomes %20 and é becomes %E9.
                    if ((ba[i] >= '0' && ba[i] <= '9') || (ba[i] >= '@' && ba[i] <= 'Z') || (ba[i] >= 'a' && ba[i] <= 'z') ||
                            ba[i] == '*' || ba[i] == '+' || ba[i] == '-' || ba[i] == '.' || ba[i] == '/' || ba[i] == '_')
                    {
                        sb.Append(Encoding.Unicode.GetString(ba, i, 2));
                    }
                    else
                    {
                        sb.Append('%');
                        sb.Append(ba[i].ToString("X2"));
                    }
                }
                else
                {
                    // Code units of 256 and above become %u plus four hex digits, high byte first:
                    // U+4E2D becomes %u4E2D.
                    sb.Append(@"%u");
                    sb.Append(ba[i + 1].ToString("X2"));
                    sb.Append(ba[i].ToString("X2"));
                }
            }
            return sb.ToString();
        }


        public static string AesEncrypt(string str, string key)
        {
            // Null or empty input returns null, not an empty string.
            if (string.IsNullOrEmpty(str)) return null;
            Byte[] toEncryptArray = Encoding.UTF8.GetBytes(str);

            // The UTF-8 bytes of the key string are the AES key, so it must encode to 16, 24 or 32
            // bytes or the Key setter throws. ECB mode uses no IV, and PKCS7 pads to the 16-byte
            // block, so a 5-byte input gives 16 cipher bytes and 24 Base64 characters.
            RijndaelManaged rm = new RijndaelManaged
            {
                Key = Encoding.UTF8.GetBytes(key),
                Mode = CipherMode.ECB,
                Padding = System.Security.Cryptography.PaddingMode.PKCS7
            };

            ICryptoTransform cTransform = rm.CreateEncryptor();
            Byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);

            return Convert.ToBase64String(resultArray, 0, resultArray.Length);
        }
        /// <summary>
        /// AES 解密
        /// </summary>
        /// <param name="str">密文（待解密）</param>
        /// <param name="key">密钥</param>
        /// <returns></returns>
        public static string AesDecrypt(string str, string key)
        {
            if (string.IsNullOrEmpty(str)) return null;
            // Reverses AesEncrypt, so it needs Base64 produced by that method and the same key
            // string; malformed Base64 throws FormatException.
            Byte[] toEncryptArray = Convert.FromBase64String(str);

            RijndaelManaged rm = new RijndaelManaged
            {
                Key = Encoding.UTF8.GetBytes(key),
                Mode = CipherMode.ECB,
                Padding = System.Security.Cryptography.PaddingMode.PKCS7
            };

            ICryptoTransform cTransform = rm.CreateDecryptor();
            Byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
            return Encoding.UTF8.GetString(resultArray);
        }


        public static string GetAutoGenerateNum(string num)
        {
            int begin = -1;
            // Walks back from the end while the characters are digits, leaving begin at the first
            // digit of the trailing run, or at -1 if the last character is not a digit.
            for (int i = num.Length - 1; i >= 0; i--)
            {
                if (num[i] < '0' || num[i] > '9')
                    break;
                begin = i;
            }

            if (begin > -1)
            {
                var str = num.Substring(begin);
                // A digit run beyond the range of long makes Convert.ToInt64 throw
                // OverflowException.
                var iNum = Convert.ToInt64(str) + 1;
                var strInc = iNum.ToString();
                // The result is zero-padded to four digits or to the original run length,
                // whichever is more. Example: PO0099 becomes PO0100, A9 becomes A0010, and X999999
                // becomes X1000000 because the number outgrew its width.
                var strLen = str.Length < 4 ? 4 : str.Length;
                if (strInc.Length < strLen)
                {
                    strInc = string.Format("{0:D" + strLen + "}", iNum);
                }
                return num.Substring(0, begin == 0 ? 0 : begin) + strInc;
            }
            // Text with no trailing digits gives an empty string.
            return "";
        }

        /// <summary>
        /// Base64解码
        /// </summary>
        /// <param name="value">Base64字符串</param>
        /// <returns>解码后的结果</returns>
        public static string UnBase64String(string value)
        {
            // Null or empty gives an empty string; malformed Base64 throws FormatException, and
            // the decoded bytes are read as UTF-8.
            if (value == null || value == "")
            {
                return "";
            }

            var arrybyte = Convert.FromBase64String(value);
            return Encoding.UTF8.GetString(arrybyte);
        }
        /// <summary>
        /// Base64编码
        /// </summary>
        /// <param name="value">需要Base64的string</param>
        /// <returns>返回Base64的结果</returns>
        public static string ToBase64String(string value)
        {
            if (value == null || value == "")
            {
                return "";
            }
            byte[] arrybyte = System.Text.Encoding.UTF8.GetBytes(value);
            return Convert.ToBase64String(arrybyte);
        }



        public static List<string> GetSqlPams(string sql)
        {
            List<string> lstPams = new List<string>();
            // Each match runs lazily from @ to just before the first space, comma or closing
            // parenthesis, or to the end of the text. Example: where a=@A and b in (@B,@C) gives
            // @A, @B and @C.
            MatchCollection matches = Regex.Matches(sql, @"@.+?(?=[ \,\)]|$)");
            if (matches.Count != 0)
            {
                foreach (Match m in matches)
                {
                    // Repeats are dropped by case-sensitive comparison, and first-appearance order
                    // is kept.
                    if (!lstPams.Contains(m.Value))
                        lstPams.Add(m.Value);
                }

            }
            return lstPams;
        }



        /// <summary>
        /// 数字金额大写转换(可以处理整数和小数)
        /// </summary>
        /// <param name="value">数字金额</param>
        /// <returns>大写金额</returns>
        public static string TransToBigChinese(object value)
        {
            decimal num = 0;
            int positive;
            int index;
            string sign = string.Empty;
            string strValue = null;
            string strNum;

            #region 判断数字的正负号
            try
            {
                // Convert.ToDecimal turns null into 0, so null gives 零元整; input that cannot be
                // converted returns a fixed message instead of throwing.
                decimal d = Convert.ToDecimal(value);
                if (d < 0)
                {
                    sign = @"负";
                }
                num = Math.Abs(d);
            }
            catch
            {
                return "无效数据";
            }
            #endregion

            #region 
            // Amounts above this cap return a fixed message.
            if (num > 9999999999999.99M) return "你想累死我啊";
            //把输入的金额转换为字符串
            strNum = Convert.ToInt64(num * 100).ToString();

            // strNum holds the amount in fen; converting to Int64 rounds to the nearest whole fen,
            // with ties to even. Each digit's unit is read at offset 14 - positive + index in the
            // 14-character unit string, which puts the last digit on 分.
            positive = strNum.Length;

            index = 0;
            #endregion
            while (index < positive)
            {
                int ch = Int32.Parse(strNum.Substring(index, 1));
                string m = "零壹贰叁肆伍陆柒捌玖".Substring(ch, 1);
                string k = "仟佰拾亿仟佰拾万仟佰拾元角分".Substring(14 - positive + index, 1);
                // A nonzero digit is always written with its unit; only zero digits go through the
                // rules below.
                if (m != @"零")
                    strValue += m + k;
                else
                {
                    // At the 亿, 万 and 元 positions any pending 零 is removed, because the unit
                    // itself separates the groups. 万 is written only when it does not directly
                    // follow 亿.
                    if (k == @"亿" || k == @"万" || k == @"元" || k == @"零")
                        while (strValue.EndsWith(@"零"))
                            strValue = strValue.Substring(0, strValue.Length - 1);//去掉最后一位非特殊的“零”
                    if (k == @"亿" || (k == @"万" && !strValue.EndsWith(@"亿")) || k == @"元")
                        strValue += k;
                    else
                    {
                        // Any other zero adds a single 零 for a run of zeros. It is added only when
                        // the text does not already end in 零, and not right after 亿 unless the
                        // second-to-last character is 零.
                        bool hasYi = strValue != null && strValue.EndsWith(@"亿");
                        bool hasZero = strValue != null && strValue.EndsWith(@"零");
                        if (strValue != null && strValue.Length > 1)
                        {
                            bool starWithing = strValue.Substring(strValue.Length - 2, 2).StartsWith(@"零");
                            if (!hasZero && (starWithing || !hasYi))
                                strValue += m;
                        }
                        else
                        {
                            if (!hasZero && !hasYi)
                                strValue += m;
                        }
                    }
                }
                index++;
            }
            #region 去掉多余的“零”
            // Example: 1005 gives the digits 100500. These are written as 壹仟, then one 零 for the
            // zero hundreds and tens, then 伍元, then a 零 for the zero 角 and 分. That last 零 is
            // stripped here, giving 壹仟零伍元整.
            while (strValue.EndsWith(@"零"))
                strValue = strValue.Substring(0, strValue.Length - 1);//去掉最后一位非特殊的“零”
            while (strValue.EndsWith(@"元"))
            {
                strValue += @"整";
            }
            // A zero amount leaves strValue empty after stripping, so it becomes 零元整.
            if (string.IsNullOrEmpty(strValue))  // 处理未尾尽负角分的
            {
                strValue = @"零元整";
            }

            #endregion

            return string.Format(@"{0}{1}", sign, strValue);
        }

        /// <summary>
        /// 获取大写年
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        public static string GetBigYear(DateTime time)
        {
            // A null right makes GetBigNum print the last digit even when it is 0: 2020 gives
            // 贰零贰零, and 2024 gives 贰零贰肆.
            return GetBigNum(time.Year, null, null);
        }


        /// <summary>
        /// 获取大写月
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        public static string GetBigMonth(DateTime time)
        {
            var month = time.Month;
            string left = string.Empty;
            // Months 1, 2 and 10 get a leading 零, and the tens are written with 拾 (index 2 of the
            // unit string): 1 gives 零壹, 10 gives 零壹拾, 11 gives 壹拾壹, and 3 gives 叁.
            if (month == 1 || month == 2 || month == 10)
            {
                left = @"零壹贰叁肆伍陆柒捌玖"[0].ToString();
            }
            return GetBigNum(time.Month, left, @"仟佰拾亿仟佰拾万仟佰拾元角分"[2].ToString());
        }

        /// <summary>
        /// 获取大写日
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        public static string GetBigDay(DateTime time)
        {
            var day = time.Day;
            string left = string.Empty;
            // The leading 零 applies to days 1 to 10, 20 and 30: 5 gives 零伍, 20 gives 零贰拾, and 15
            // gives 壹拾伍.
            if (!(day > 10 && day != 20) || day == 30)
            {
                left = @"零壹贰叁肆伍陆柒捌玖"[0].ToString();
            }
            return GetBigNum(time.Day, left, @"仟佰拾亿仟佰拾万仟佰拾元角分"[2].ToString());
        }




        /// <summary>
        /// Joins four parts: left, the tens written digit by digit, right, and the ones digit. With
        /// no tens, right becomes an empty string. A zero ones digit is printed only when right is
        /// null, so a non-null right suppresses it.
        /// </summary>
        private static string GetBigNum(int value, string left, string right)
        {
            int leftNumber = value / 10;
            int rightNumber = value % 10;

            string rightString = string.Empty;
            string leftString = string.Empty;

            if (leftNumber == 0)
            {
                right = string.Empty;
            }
            else
            {
                var strLeft = leftNumber.ToString();
                for (int i = 0; i < strLeft.Length; i++)
                {
                    leftString += GetNum1(strLeft[i].ToString());
                }
            }

            if (rightNumber != 0 || right == null)
            {

                rightString = @"零壹贰叁肆伍陆柒捌玖"[rightNumber].ToString();
            }

            return string.Format("{0}{1}{2}{3}", left, leftString, right, rightString);
        }

        private static char GetNum1(string str)
        {
            // int.Parse throws on a non-digit; the caller here passes the single digits of a
            // non-negative number.
            int num = int.Parse(str);

            return @"零壹贰叁肆伍陆柒捌玖"[num];
        }



        /// <summary>
        /// 将Html字符串格式的文档装换为Text格式的文档
        /// </summary>
        /// <param name="_Html">html代码</param>
        /// <returns></returns>
        public static string HtmlToText(string _Html)
        {
            if (!string.IsNullOrEmpty(_Html))
            {
                // Line breaks for <br> and </p> are added before the general tag removal, which
                // would otherwise erase them.
                _Html = System.Text.RegularExpressions.Regex.Replace(_Html, @"<\s*br\s*>", "\r\n");//<br>换行符
                _Html = System.Text.RegularExpressions.Regex.Replace(_Html, @"<\s*/\s*p\s*>", "\r\n");//</p>换行符
                _Html = System.Text.RegularExpressions.Regex.Replace(_Html, @"<[^>]+>", "");
                _Html = System.Text.RegularExpressions.Regex.Replace(_Html, @"&nbsp;", "\u0020");
                _Html = System.Text.RegularExpressions.Regex.Replace(_Html, @"&lt;", "<");
                _Html = System.Text.RegularExpressions.Regex.Replace(_Html, @"&gt;", ">");
                // &ldquo; and &#32; are removed outright, not translated.
                _Html = System.Text.RegularExpressions.Regex.Replace(_Html, @"&ldquo;", "");
                _Html = System.Text.RegularExpressions.Regex.Replace(_Html, @"&#8212;", "\u2014");
                _Html = System.Text.RegularExpressions.Regex.Replace(_Html, @"&#8230;", "\u2026");
                _Html = System.Text.RegularExpressions.Regex.Replace(_Html, @"&#32;", "");
                _Html = System.Text.RegularExpressions.Regex.Replace(_Html, @"&#9;", " ");
                _Html = System.Text.RegularExpressions.Regex.Replace(_Html, @"&#8220;", "\u201c");
                _Html = System.Text.RegularExpressions.Regex.Replace(_Html, @"&#8221;", "\u201d");
                _Html = System.Text.RegularExpressions.Regex.Replace(_Html, @"&#176;", "\u00b0");
                char[] _HtmlChars = _Html.ToCharArray();
                System.Text.StringBuilder sbText = new System.Text.StringBuilder();
                for (int i = 0; i < _HtmlChars.Length; i++)
                {
                    // The remaining decimal entities are decoded by scanning: i skips &#, the
                    // characters up to ; are collected, and the loop's i++ steps over the ;.
                    // Example: a&#65;b gives aAb. A hex or non-numeric body makes Convert.ToInt32
                    // throw, which is swallowed, so the entity is dropped.
                    if (_HtmlChars[i] == '&' && i < _HtmlChars.Length - 1 && _HtmlChars[i + 1] == '#')
                    {
                        i += 2;
                        string _c = "";
                        while (i < _HtmlChars.Length && _HtmlChars[i] != ';')
                        {
                            _c += _HtmlChars[i].ToString();
                            i++;
                        }
                        try
                        {
                            if (_c != "")
                                sbText.Append((char)Convert.ToInt32(_c));
                        }
                        catch
                        {
                        }
                    }
                    else
                        sbText.Append(_HtmlChars[i]);
                }
                return sbText.ToString();
            }
            else
                return _Html;
        }
        /// <summary>
        /// 删除HTML标签
        /// </summary>
        /// <param name="html"></param>
        /// <returns></returns>
        public static string RemoveHTML(string html)
        {
            if (!string.IsNullOrEmpty(html))
            {

                // Applies four RegexHelper patterns in this order, then deletes non-breaking
                // spaces (U+00A0) and the literal text X0009.
                string _Html = RegexHelper.html_script.Replace(html, "");
                _Html = RegexHelper.html_note.Replace(_Html, "");
                _Html = RegexHelper.html_tags_noatrribues.Replace(_Html, "");
                _Html = RegexHelper.html_tags.Replace(_Html, "");
                _Html = _Html.Replace("\u00a0", "");
                _Html = _Html.Replace("X0009", "");

                return _Html;
            }
            else
                return html;
        }

        public static string GetPageSql(string Sql, int pageIndex, int pageSize)
        {
            string strSqlPage = "";
            Regex regex = new Regex(@"\bfrom\b", RegexOptions.IgnoreCase);
            Match ma = regex.Match(Sql);
            if (!ma.Success)
                throw new WarningException(@"对不起，语句错误！");
            string strSqlLeft = Sql.Substring(0, ma.Index - 1);
            string strSqlRight = Sql.Substring(ma.Index);
            string strSqlRecore = @"(select ROW_NUMBER() over (order by LSEditDate desc) as id,";
            regex = new Regex(@"\bselect\b", RegexOptions.IgnoreCase);
            ma = regex.Match(strSqlLeft);
            strSqlPage = @"select * from " + strSqlRecore + strSqlLeft.Substring(ma.Index + ma.Length) + " " + strSqlRight + @")as temptable";
            // Same rewrite as the other GetPageSql, but with literal bounds for a 1-based
            // pageIndex. Page 3 of size 20 keeps ids 41 to 60; page 0 gives -19 to 0, which
            // matches no row because ROW_NUMBER starts at 1.
            strSqlPage = string.Format(@"select * from ({0}) temp where temp.id between {1} and {2}", strSqlPage, (pageSize * (pageIndex - 1)) + 1, pageSize * pageIndex);
            return strSqlPage;
        }



        /// <summary>
        /// 压缩字符串
        /// </summary>
        /// <param name="rawString">字符串</param>
        /// <returns>压缩后的字符串</returns>
        public static string Compress(string rawString)
        {
            // Null or empty input returns an empty string, not an empty gzip stream.
            if (string.IsNullOrEmpty(rawString))
            {
                return "";
            }
            byte[] rawData = System.Text.Encoding.UTF8.GetBytes(rawString);
            byte[] zippedData = Compress(rawData);

            return (Convert.ToBase64String(zippedData));
        }
        /// <summary>
        /// 压缩字符串
        /// </summary>
        /// <param name="rawData">字符串</param>
        /// <returns>压缩后的字符串</returns>
        public static byte[] Compress(byte[] rawData)
        {
            MemoryStream ms = new MemoryStream();
            // leaveOpen is true so the MemoryStream stays readable after Close. Closing the
            // GZipStream first flushes the remaining compressed data and the gzip footer, which
            // ToArray must include.
            System.IO.Compression.GZipStream compressedzipStream = new System.IO.Compression.GZipStream(ms, System.IO.Compression.CompressionMode.Compress, true);
            compressedzipStream.Write(rawData, 0, rawData.Length);
            compressedzipStream.Close();
            return ms.ToArray();
        }
        /// <summary>
        /// 解压字符串
        /// </summary>
        /// <param name="zippedString"></param>
        /// <returns></returns>
        public static string Decompress(string zippedString)
        {
            if (string.IsNullOrEmpty(zippedString))
            {
                return "";
            }
            // Expects Base64 of gzip data over UTF-8 text, as produced by Compress(string);
            // malformed Base64 throws FormatException.
            byte[] zippedData = Convert.FromBase64String(zippedString.ToString());
            return (string)(System.Text.Encoding.UTF8.GetString(Decompress(zippedData)));
        }

        /// <summary>
        /// 解压字符串
        /// </summary>
        /// <param name="zippedData"></param>
        /// <returns></returns>
        public static byte[] Decompress(byte[] zippedData)
        {
            MemoryStream ms = new MemoryStream(zippedData);
            System.IO.Compression.GZipStream compressedzipStream = new System.IO.Compression.GZipStream(ms, System.IO.Compression.CompressionMode.Decompress);
            MemoryStream outBuffer = new MemoryStream();
            byte[] block = new byte[1024];
            // Reads 1024-byte blocks until Read returns 0 at the end of the decompressed data;
            // data that is not gzip throws InvalidDataException.
            while (true)
            {
                int bytesRead = compressedzipStream.Read(block, 0, block.Length);
                if (bytesRead <= 0)
                    break;
                else
                    outBuffer.Write(block, 0, bytesRead);
            }

            compressedzipStream.Close();
            return outBuffer.ToArray();
        }



        /// <summary>
        /// Checks items in argument order and returns the first whose TH.GetString result is
        /// neither null nor empty; if none qualifies, the result is an empty string.
        /// </summary>
        public static string First(params object[] items)
        {
            foreach (object item in items)
            {
                if (!string.IsNullOrEmpty(TH.GetString(item)))
                    return TH.GetString(item);
            }

            return string.Empty;
        }
        public static string Empty(object val, string replace)
        {
            // Falls back to replace when the TH.GetString result for val is null or empty.
            if (!string.IsNullOrEmpty(TH.GetString(val)))
                return TH.GetString(val);
            else
                return replace;
        }

    }
}
