/*
 * Checks the conversion and formatting helpers. TH turns database values, times and enum
 * descriptions into typed values; DH does arithmetic on int second timestamps made by
 * Date2TimeSpan; and StringHelper and RegexHelper handle hashing, base64, AES, gzip, SQL
 * rewriting, Chinese amount and date words, escaping and HTML stripping. The remaining classes
 * cover ordered JSON maps and DataTable conversion in JsonHelper and KVMap, file and folder
 * operations and thumbnails in FileHelper, reading key-value files in VersionHelper, and BE, which
 * throws WarningException with an error code in Data["code"]. Most cases hold values in InlineData
 * and compare against literal expected text.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using cyvavo.utilities;
using cyvavo.velvilix.sdk;
using Xunit;

namespace CyvavoTests;

public class CyvavoTypeAndDateTests
{
    /// <summary>
    /// Invariant culture keeps "." as the decimal point whatever the machine's locale.
    /// </summary>
    static decimal D(string s) => decimal.Parse(s, CultureInfo.InvariantCulture);
    /// <summary>
    /// Turns a date text into the int timestamp that DH works with.
    /// </summary>
    static int Ts(string s) => DH.Date2TimeSpan(DateTime.Parse(s, CultureInfo.InvariantCulture));

    [Fact]
    public void TH_ReadsDatabaseValues()
    {
        // A long of 7 becomes int 7. DBNull reads as 0, "" or false according to the target type.
        Assert.Equal(7, TH.GetInt32(7L));
        Assert.Equal(0, TH.GetInt32(DBNull.Value));
        Assert.Null(TH.GetNInt32(null));
        Assert.Equal("5", TH.ConvertToString(5));
        Assert.Equal("", TH.GetString(DBNull.Value));
        Assert.False(TH.GetBoolean(DBNull.Value));
    }

    [Theory]
    [InlineData(typeof(int?), "", null)]
    [InlineData(typeof(int?), "12", 12)]
    [InlineData(typeof(int), "x", null)]
    public void TH_Convert_NullableEmptyIsNull_FailureIsNullWhenNotThrowing(Type type, object input, object expected)
    {
        // Nullable target with "" gives null, "12" parses to 12, and "x" to int fails softly to
        // null because the last argument is false.
        Assert.Equal(expected, TH.Convert(type, input, false));
    }

    [Fact]
    public void TH_Convert_FailureThrowsWhenAsked()
    {
        // With true as the last argument, the parse failure escapes as a FormatException.
        Assert.Throws<FormatException>(() => TH.Convert(typeof(int), "x", true));
    }

    [Theory]
    [InlineData("08:05", 805)]
    public void TH_TimeIntRoundTrips(string text, int packed)
    {
        // "08:05" packs as hours times 100 plus minutes: 8 times 100 plus 5 gives 805. The reverse
        // pads both parts back to two digits.
        Assert.Equal(packed, TH.GetTimeInt(text));
        Assert.Equal(text, TH.GetTimeString(packed));
    }

    [Theory]
    [InlineData("24:00")]
    [InlineData("12:60")]
    public void TH_GetTimeInt_OutOfRangeIsWarning(string text)
    {
        // Hours must be below 24 and minutes below 60.
        Assert.Throws<WarningException>(() => TH.GetTimeInt(text));
    }

    [Fact]
    public void TH_GetDateTime_SetsTimeOfDay_BadTimeIsWarning()
    {
        // Takes the date from the first argument and sets the time to 8:05 with seconds zeroed,
        // discarding 23:01:02.
        Assert.Equal(new DateTime(2024, 3, 5, 8, 5, 0), TH.GetDateTime(new DateTime(2024, 3, 5, 23, 1, 2), "8:5"));
        Assert.Null(TH.GetDateTime((DateTime?)null, "8:5"));
        var ex = Assert.Throws<WarningException>(() => TH.GetDateTime(new DateTime(2024, 3, 5), "25:00"));
        // The warning message quotes the rejected text.
        Assert.Contains("25:00", ex.Message);
        Assert.Equal("08:05:09", TH.GetTime(new DateTime(2024, 1, 1, 8, 5, 9)));
        // GetTime leaves out the seconds when they are zero.
        Assert.Equal("08:05", TH.GetTime(new DateTime(2024, 1, 1, 8, 5, 0)));
    }

    [Fact]
    public void TH_GetNDateTime_PlaceholderDatesAreNull()
    {
        Assert.Null(TH.GetNDateTime(DateTime.MinValue));
        // DateTime.MinValue and the number 0 are both read as "no date".
        Assert.Null(TH.GetNDateTime(0));
        Assert.Equal(new DateTime(2000, 1, 2), TH.GetNDateTime((object)new DateTime(2000, 1, 2)));
    }

    [Theory]
    [InlineData("9999999999.999999999", false)]
    [InlineData("9999999999.9999999991", true)]
    [InlineData("-9999999999.999999999", false)]
    [InlineData("-9999999999.9999999991", true)]
    public void TH_IsOverDecimal_BoundsInclusive(string value, bool over)
    {
        // The limit is 9999999999.999999999 on either side, inclusive. One more digit past it
        // counts as over.
        Assert.Equal(over, TH.IsOverDecimal(D(value)));
    }

    [Fact]
    public void TH_GetEnumDesc_DescriptionOrName()
    {
        // Key 5 of VelvilixModule has a Description, which is returned. DatePart entries without
        // one fall back to the member name, here "Year".
        Assert.Equal("人事管理", TH.GetEnumDesc(typeof(VelvilixModule))[5]);
        Assert.Equal("Year", TH.GetEnumDesc(typeof(DatePart))[1]);
    }

    [Theory]
    [InlineData(0, "刚刚")]
    [InlineData(1800, "30分钟前")]
    [InlineData(7200, "2小时前")]
    [InlineData(400 * 86400, null)]
    public void TH_InitDatetimeTips_Thresholds(int secondsAgo, string expected)
    {
        var dt = new DataTable();
        dt.Columns.Add("t", typeof(int));
        // Stores a timestamp the given number of seconds before DH.Now.
        int stored = DH.Now - secondsAgo;
        dt.Rows.Add(stored);
        TH.InitDatetimeTips(dt, "t", "tip");
        // Recent times get relative wording. At 400 days the tip falls back to the stored time
        // formatted as yyyy-MM-dd HH:mm.
        Assert.Equal(expected ?? DH.TimeSpan2Date(stored).ToString("yyyy-MM-dd HH:mm"), dt.Rows[0]["tip"]);
    }

    [Fact]
    public void DH_DayArithmetic()
    {
        int t = Ts("2024-03-05 13:14:15");
        Assert.Equal(new DateTime(2024, 3, 5, 13, 14, 15), DH.TimeSpan2Date(t));
        // MinOfDay moves to 00:00:00 and MaxOfDay to 23:59:59 on the same date.
        Assert.Equal(new DateTime(2024, 3, 5), DH.TimeSpan2Date(DH.MinOfDay(t)));
        Assert.Equal(new DateTime(2024, 3, 5, 23, 59, 59), DH.TimeSpan2Date(DH.MaxOfDay(t)));
        Assert.True(DH.IsDiff(t, DH.AddDays(t, 1)));
        // 13:14:15 and 23:59:59 are on the same day, so IsDiff is false. One day later it is true.
        Assert.False(DH.IsDiff(t, DH.MaxOfDay(t)));
        var day = new TimestampRange { start = DH.MinOfDay(t), end = DH.MaxOfDay(t) };
        Assert.True(day.IsMatch(day.start) && day.IsMatch(day.end));
        // TimestampRange includes both ends and excludes one second past either end.
        Assert.False(day.IsMatch(day.end + 1) || day.IsMatch(day.start - 1));
    }

    // Sunday: the week used to run Tuesday..Monday; year: the range ended at 31 Dec 00:00:00.
    [Theory]
    [InlineData(DatePart.Week, "2024-01-07 15:00", "2024-01-01 00:00:00", "2024-01-07 23:59:59")]
    [InlineData(DatePart.Week, "2024-01-03 15:00", "2024-01-01 00:00:00", "2024-01-07 23:59:59")]
    [InlineData(DatePart.Month, "2024-02-10 15:00", "2024-02-01 00:00:00", "2024-02-29 23:59:59")]
    [InlineData(DatePart.Day, "2024-02-10 15:00", "2024-02-10 00:00:00", "2024-02-10 23:59:59")]
    [InlineData(DatePart.Year, "2024-06-15 15:00", "2024-01-01 00:00:00", "2024-12-31 23:59:59")]
    public void DH_GetMinAndMax(DatePart kind, string at, string min, string max)
    {
        // 2024-01-07 is a Sunday and 2024-01-03 a Wednesday. Both fall in the Monday 1 January to
        // Sunday 7 January week. February 2024 has 29 days.
        DH.GetMinAndMax(Ts(at), kind, out int lo, out int hi);
        Assert.Equal(min, DH.TimeSpan2Date(lo).ToString("yyyy-MM-dd HH:mm:ss"));
        Assert.Equal(max, DH.TimeSpan2Date(hi).ToString("yyyy-MM-dd HH:mm:ss"));
    }

    [Theory]
    [InlineData(100, DatePart.Hour, "0.03")]
    [InlineData(90, DatePart.Minute, "1.5")]
    [InlineData(90, DatePart.Second, "90")]
    public void DH_DateDiff_UnitsAndRounding(int seconds, DatePart part, string expected)
    {
        // 100 seconds is 0.0277... hours, which comes back as 0.03. 90 seconds is 1.5 minutes.
        Assert.Equal(D(expected), DH.DateDiff(1000, 1000 + seconds, part));
    }
}

public class CyvavoStringTests
{
    [Fact]
    public void StringHelper_EncodesAndDecodes()
    {
        // MD5 comes back as uppercase hex, and base64 is taken over UTF-8 bytes.
        Assert.Equal("900150983CD24FB0D6963F7D28E17F72", StringHelper.GetMD5("abc"));
        Assert.Equal("5Lit5paH", StringHelper.ToBase64String("中文"));
        Assert.Equal("中文", StringHelper.UnBase64String("5Lit5paH"));
        // AES with a 16-character key gives a fixed base64 ciphertext, so the same input and key
        // always decrypt back.
        Assert.Equal("Iig1Q00eW0x+EAlVOUTDNw==", StringHelper.AesEncrypt("abc", "1234567890123456"));
        Assert.Equal("abc", StringHelper.AesDecrypt("Iig1Q00eW0x+EAlVOUTDNw==", "1234567890123456"));
        byte[] gz = Convert.FromBase64String(StringHelper.Compress("中文 text"));
        // Compress returns base64 of gzip data, which starts with the gzip magic bytes 1F 8B.
        Assert.Equal(new byte[] { 0x1F, 0x8B }, gz.Take(2).ToArray());
        Assert.Equal("中文 text", StringHelper.Decompress(StringHelper.Compress("中文 text")));
    }

    [Fact]
    public void StringHelper_EmptyInputSkipsCodec()
    {
        Assert.Equal("", StringHelper.ToBase64String(""));
        Assert.Equal("", StringHelper.UnBase64String(null));
        // Empty plain text yields null here, while the other helpers return "".
        Assert.Null(StringHelper.AesEncrypt("", "1234567890123456"));
        Assert.Equal("", StringHelper.Compress((string)null));
        Assert.Equal("", StringHelper.Decompress(""));
    }

    [Fact]
    public void StringHelper_TopAndPageSql()
    {
        // The leading SELECT is rewritten as lowercase "select top 5 ", which leaves a double
        // space.
        Assert.Equal("select top 5  a FROM t", StringHelper.GetTopSql("SELECT a FROM t", 5));
        Assert.EndsWith(" temp where temp.id between 11 and 20", StringHelper.GetPageSql("select a from t", 2, 10));
        Assert.Throws<WarningException>(() => StringHelper.GetTopSql("update t", 1));
        // Text that does not start with select, or that has no FROM, is refused with a
        // WarningException.
        Assert.Throws<WarningException>(() => StringHelper.GetPageSql("select 1", 1, 10));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void StringHelper_GetTotalSql_WithoutOrderBy(bool throwException)
    {
        if (throwException)
            Assert.Throws<WarningException>(() => StringHelper.GetTotalSql("select a from t", true));
        else
            Assert.Equal("", StringHelper.GetTotalSql("select a from t", false));
    }

    // The parameter at the very end of the text used to be missed.
    [Theory]
    [InlineData("select * from t where a=@a", "@a")]
    [InlineData("where a=@a and b in (@b,@a) or c=@c", "@a|@b|@c")]
    [InlineData("select 1", "")]
    public void StringHelper_GetSqlPams(string sql, string expected)
    {
        // Parameters come in order of first appearance, with repeats dropped: @a, @b, @a, @c gives
        // @a|@b|@c.
        Assert.Equal(expected, string.Join("|", StringHelper.GetSqlPams(sql)));
    }

    // The unit used to be counted from the wrong end (1 gave 壹拾).
    [Theory]
    [InlineData("12.5", "壹拾贰元伍角")]
    [InlineData("1001.5", "壹仟零壹元伍角")]
    [InlineData("105.07", "壹佰零伍元零柒分")]
    [InlineData("100000000.01", "壹亿元零壹分")]
    [InlineData("-3.2", "负叁元贰角")]
    [InlineData("1", "壹元整")]
    [InlineData("10", "壹拾元整")]
    [InlineData("0", "零元整")]
    [InlineData("abc", "无效数据")]
    [InlineData("99999999999999", "你想累死我啊")]
    public void StringHelper_TransToBigChinese(string input, string expected)
    {
        // Numeric text is passed as a decimal and anything else as the raw string, which yields
        // the invalid-data reply. 1001.5 puts one 零 for the skipped hundreds and tens, and a whole
        // number ends in 整.
        object value = decimal.TryParse(input, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal d) ? (object)d : input;
        Assert.Equal(expected, StringHelper.TransToBigChinese(value));
    }

    // Year dropped a final zero; month and day used 亿 for 拾.
    [Theory]
    [InlineData("y", 2020, 1, 1, "贰零贰零")]
    [InlineData("m", 2020, 10, 1, "零壹拾")]
    [InlineData("m", 2020, 12, 1, "壹拾贰")]
    [InlineData("m", 2020, 1, 1, "零壹")]
    [InlineData("m", 2020, 3, 1, "叁")]
    [InlineData("d", 2020, 1, 20, "零贰拾")]
    [InlineData("d", 2020, 1, 15, "壹拾伍")]
    [InlineData("d", 2020, 1, 5, "零伍")]
    public void StringHelper_BigDateParts(string part, int y, int m, int d, string expected)
    {
        var t = new DateTime(y, m, d);
        // The part letter picks the year, month or day helper. The year is read digit by digit, so
        // 2020 keeps its final zero.
        Assert.Equal(expected, part == "y" ? StringHelper.GetBigYear(t) : part == "m" ? StringHelper.GetBigMonth(t) : StringHelper.GetBigDay(t));
    }

    // Hex used to be unpadded (tab gave %9, U+4E00 gave %u4E0).
    [Theory]
    [InlineData("a b", "a%20b")]
    [InlineData("\t", "%09")]
    [InlineData("一", "%u4E00")]
    [InlineData("Az09@*+-./_", "Az09@*+-./_")]
    public void StringHelper_Escape(string input, string expected)
    {
        // Characters below 256 get two hex digits (tab is %09), wider ones get %u and four digits,
        // and the listed punctuation and alphanumerics stay as they are.
        Assert.Equal(expected, StringHelper.Escape(input));
    }

    [Fact]
    public void StringHelper_HtmlToText()
    {
        // &nbsp; becomes a space, </p> and <br> become line breaks, &lt; and &gt; are decoded, and
        // the numeric entities give "A" and an em dash.
        Assert.Equal("a b\r\n\r\n<x>A\u2014", StringHelper.HtmlToText("<p>a&nbsp;b</p><br><span>&lt;x&gt;</span>&#65;&#8212;"));
    }

    [Fact]
    public void RegexHelper_StripsTagsAndFindsChinese()
    {
        string html = "<h1>T</h1><p>a<br/>b</p><note class=\"info\">n</note><span style='x'>c</span>\u00a0";
        // Every tag, including the custom one with an attribute, is stripped, and the trailing
        // no-break space is dropped.
        Assert.Equal("Tabnc", StringHelper.RemoveHTML(html));
        Assert.Equal("<b>x</b>", RegexHelper.html_attribues.Replace("<p><b>x</b></p>", ""));
        // lang_ch matches a run of CJK characters, here 中文.
        Assert.Equal("中文", RegexHelper.lang_ch.Match("abc中文x").Value);
    }

    // Tags holding any of the letters b, i, u, s were kept; entities were never converted.
    [Fact]
    public void RegexHelper_KeepsOnlyInlineTags_ConvertsEntities()
    {
        // Inline <i> stays, while <div> and <span> with a class are removed along with their
        // attributes.
        Assert.Equal("<i>x</i>y", RegexHelper.html_attribues.Replace("<div><i>x</i><span class=\"c\">y</span></div>", ""));
        // Named and numeric entities are converted, but &amp; is left as written.
        Assert.Equal("¡Ωω∞'&amp;", RegexHelper.ReplaceHtmlCharacterEntities("&iexcl;&Omega;&omega;&#8734;&#39;&amp;"));
    }

    // The lite site purview entry carried the system-setting type.
    [Fact]
    public void VelvilixMenu_LiteSiteEntriesAreSiteType()
    {
        // Every entry of the lite site group carries exactly the Site type.
        var site = VelvilixMenu.GetLiteAll().Single(g => g.id == MainModel.REQUEST_SITE_ID).menus;
        Assert.All(site, m => Assert.Equal(new[] { VelvilixBussinessType.Site }, m.buss));
    }
}

public class CyvavoJsonFileTests
{
    public class Item { public int a; public string b; }

    [Fact]
    public void JsonHelper_KVMapKeepsOrderAndNumbersAreInt64()
    {
        var kv = JsonHelper.Deserialize<KVMap>("{\"b\":2,\"a\":\"x\"}");
        // KVMap keeps keys in insertion order.
        Assert.Equal(new[] { "b", "a" }, kv.Keys);
        // JSON integers arrive as long, and TH.GetInt32 narrows them.
        Assert.IsType<long>(kv["b"]);
        Assert.Equal(2, TH.GetInt32(kv["b"]));
        // A missing key reads as null instead of throwing.
        Assert.Null(kv["missing"]);
        Assert.Equal("{\"b\":2,\"a\":\"x\"}", JsonHelper.Serialize(kv));
    }

    [Fact]
    public void KVMap_AddReplacesInPlace_PairAddAppends()
    {
        var kv = new KVMap { { "a", 1 }, { "b", 2 } };
        // Adding an existing key replaces its value where it stands, so the order stays a, b.
        kv.Add("a", 3);
        Assert.Equal(new object[] { 3, 2 }, kv.Values);
        // Adding a KeyValuePair appends even when the key exists, so the count becomes 3 and the
        // indexer still returns the first "b", whose value is 2.
        kv.Add(new System.Collections.Generic.KeyValuePair<string, object>("b", 9));
        Assert.Equal(3, kv.Count);
        Assert.Equal(2, kv["b"]);
        Assert.True(kv.Remove("a"));
        Assert.False(kv.ContainsKey("a"));
    }

    [Fact]
    public void JsonHelper_WrapsSingleObject_TableRoundTrip()
    {
        // A lone JSON object is treated as a one-row array.
        DataTable dt = JsonHelper.JsonToDataTable("{\"a\":1,\"b\":\"x\"}");
        Assert.Equal(1, dt.Rows.Count);
        Assert.Equal("[{\"a\":1,\"b\":\"x\"}]", JsonHelper.DataTableToJson(dt));
        // Whitespace-only input gives an empty table instead of an error.
        Assert.Equal(0, JsonHelper.JsonToDataTable("  ").Rows.Count);
        Assert.Equal("x", JsonHelper.ToList<Item>("{\"a\":1,\"b\":\"x\"}").Single().b);
        Assert.Empty(JsonHelper.ToList<Item>(null));
        // Parse<Item> drops the unknown "zz" and writes the missing b as null.
        Assert.Equal("{\"a\":1,\"b\":null}", JsonHelper.Parse<Item>("{\"a\":1,\"zz\":5}"));
    }

    static string NewDir()
    {
        // A unique folder per call, so tests do not share files.
        string dir = Path.Combine(Path.GetTempPath(), "cyvavo_" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    [Fact]
    public void FileHelper_CreateWriteReadMoveDelete()
    {
        string root = NewDir();
        // Creates "sub" under root.
        FileHelper.CreateFolder("sub", root);
        string file = Path.Combine(root, "sub", "a.txt");
        FileHelper.CreateFile(file);
        FileHelper.AppendText(file, "hello");
        FileHelper.AppendText(file, " world");
        Assert.Equal("hello world", FileHelper.ReaderFileData(file));
        FileHelper.OverrideText(file, "new");
        Assert.Equal("new", FileHelper.ReaderFileData(file));
        File.WriteAllText(Path.Combine(root, "b.bin"), "12345");
        // Sizes are summed over the folder and its subfolder: "new" is 3 bytes and "12345" is 5,
        // giving 8.
        Assert.Equal(8, FileHelper.GetFileSize(root));
        string moved = Path.Combine(root, "c.txt");
        FileHelper.FileMove(file, moved);
        Assert.True(File.Exists(moved));
        FileHelper.DeleteFile(moved);
        // Deleting a file that is already gone does not throw.
        FileHelper.DeleteFile(moved);
        // Removes root itself along with its contents.
        FileHelper.DeleteChildFolder(root);
        Assert.False(Directory.Exists(root));
    }

    [Fact]
    public void FileHelper_ErrorPaths()
    {
        string root = NewDir();
        string file = Path.Combine(root, "a.txt");
        string missing = Path.Combine(root, "none.txt");
        FileHelper.CreateFile(file);
        // Creating an existing file throws unless the second argument is false.
        Assert.Throws<WarningException>(() => FileHelper.CreateFile(file));
        FileHelper.CreateFile(file, false);
        // Append, override and move on a missing file each raise a WarningException.
        Assert.Throws<WarningException>(() => FileHelper.AppendText(missing, "x"));
        Assert.Throws<WarningException>(() => FileHelper.OverrideText(missing, "x"));
        Assert.Throws<WarningException>(() => FileHelper.FileMove(missing, file + "2"));
        // A blank folder name is refused.
        Assert.Throws<WarningException>(() => FileHelper.CreateFolder(" ", root));
        // The failed calls did not create the missing file.
        Assert.False(File.Exists(missing));
        FileHelper.DeleParentFolder(root);
    }

    [Theory]
    [InlineData(160, 120, 40, 30)]
    [InlineData(120, 160, 30, 40)]
    [InlineData(100, 100, 40, 40)]
    public void FileHelper_GetThumbImage_LongerSideFits(int w, int h, int ew, int eh)
    {
        using (var src = new System.Drawing.Bitmap(w, h))
        {
            // The image is scaled to fit a 40 by 40 box without changing its shape: 160 by 120
            // scales by 0.25 to 40 by 30, and a square gives 40 by 40.
            byte[] jpg = FileHelper.GetThumbImage(src, 40, 40);
            // FF D8 is the JPEG start-of-image marker.
            Assert.Equal(new byte[] { 0xFF, 0xD8 }, jpg.Take(2).ToArray());
            using (var thumb = new System.Drawing.Bitmap(new MemoryStream(jpg)))
                Assert.Equal(new[] { ew, eh }, new[] { thumb.Width, thumb.Height });
        }
    }

    [Fact]
    public void VersionHelper_ReadsIniLines()
    {
        string path = Path.Combine(NewDir(), "brimevo.ini");
        // Lines are Key:Value pairs. Unknown keys such as Other are skipped.
        File.WriteAllText(path, "ProductType:201\nProductName:Jalteto C3lite\nOther:x\nVersion:1.2.3.4\n");
        var v = new VersionHelper().Get(path);
        Assert.Equal(201, v.ProductType);
        Assert.Equal("Jalteto C3lite", v.ProductName);
        Assert.Equal("1.2.3.4", v.Version);
    }

    [Fact]
    public void VersionHelper_MissingFileDefaults_BadTypeThrows()
    {
        string dir = NewDir();
        // A missing file yields defaults: ProductType is 0 and Version is null.
        var v = new VersionHelper().Get(Path.Combine(dir, "none.ini"));
        Assert.Equal(0, v.ProductType);
        Assert.Null(v.Version);
        string bad = Path.Combine(dir, "bad.ini");
        File.WriteAllText(bad, "ProductType:abc\n");
        // A non-numeric ProductType is passed to int parsing, which throws a FormatException.
        Assert.Throws<FormatException>(() => new VersionHelper().Get(bad));
    }
}

public class CyvavoWarningTests
{
    [Fact]
    public void BE_WarningThrowsWithCode()
    {
        var ex = Assert.Throws<WarningException>(() => BE.Warning("bad", ErrorCode.ViewPage));
        Assert.Equal("bad", ex.Message);
        // The error code is stored in the exception's Data under "code", here 1002 for ViewPage.
        Assert.Equal(1002, ex.Data["code"]);
    }

    [Fact]
    public void BE_FormatAndFailPrefix()
    {
        var f = Assert.Throws<WarningException>(() => BE.WarningF("{0} of {1}", 1, 2));
        Assert.Equal("1 of 2", f.Message);
        // WarningF formats its arguments into the message and uses code 1000 when none is given.
        Assert.Equal(1000, f.Data["code"]);
        var v = Assert.Throws<WarningException>(() => BE.ViewFail("x"));
        // ViewFail prefixes the message with 操作失败： and uses code 1002.
        Assert.Equal("操作失败：x", v.Message);
        Assert.Equal(1002, v.Data["code"]);
    }

    [Fact]
    public void BE_ConvertorRewritesMessageKeepsCode()
    {
        // convertor is static and runs on the final message, after the prefix is added, and it
        // leaves the code untouched.
        BE.convertor = m => "[" + m + "]";
        try
        {
            var ex = Assert.Throws<WarningException>(() => BE.Fail("x", ErrorCode.UserOffline));
            Assert.Equal("[操作失败：x]", ex.Message);
            Assert.Equal(1004, ex.Data["code"]);
        }
        finally { BE.convertor = null; }
    }
}
