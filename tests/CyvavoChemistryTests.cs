/*
 * Exercises the chemistry services end to end: KetcherServices converts, lays out, checks and
 * calculates structures; StructureSearch describes molecules, renders PNGs and keeps substructure,
 * similarity and exact-match indexes; and PdfCreate prints HTML to PDF. StructureSearch keeps its
 * indexes in static state keyed by a system id, so every CyvavoChemistryTests instance draws a
 * fresh id and temp folder and resets both indexes in Dispose. Records are saved through Idx or Rx
 * and queried with a record id of 0, and a search result is a string of ",id" pieces. The PDF
 * tests read their output back by running pdftotext and comparing its text or word boxes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using cyvavo.soft.manager;
using cyvavo.soft.manager.models;
using Newtonsoft.Json.Linq;
using Xunit;

/// <summary>
/// StructureSearch's indexes are static and cached by system id alone, so each test
/// takes its own system id and temp folder and resets them.
/// </summary>
public class CyvavoChemistryTests : IDisposable
{
    /// <summary>
    /// Shared by all instances. Interlocked.Increment keeps ids distinct when xUnit runs tests in
    /// parallel, so the first instance gets 7301, the next 7302, and so on.
    /// </summary>
    static int lastId = 7300;
    readonly int sid = Interlocked.Increment(ref lastId);
    /// <summary>
    /// The "N" format gives 32 hex digits without dashes, so no two instances share a folder.
    /// Nothing here creates it, which is why Dispose checks that it exists before deleting.
    /// </summary>
    readonly string dir = Path.Combine(Path.GetTempPath(), "chem_" + Guid.NewGuid().ToString("N"));
    string Reactions => Path.Combine(dir, "reaction");
    string Products => Path.Combine(dir, "product");

    /// <summary>
    /// Both indexes are reset for this sid before the folder is removed, so the static cache holds
    /// nothing that points into a deleted folder when the next test takes a new id.
    /// </summary>
    public void Dispose()
    {
        StructureSearch.Product.Reset(Idx(0, ""), sid);
        StructureSearch.ReactionReset(Rx(0, ""), sid);
        if (Directory.Exists(dir)) Directory.Delete(dir, true);
    }

    /// <summary>
    /// Builds both records and queries. productRID is the record id, and 0 is passed for searches
    /// and resets. All products share dir/index, and searchType and similarMin are read only by
    /// Search.
    /// </summary>
    StructureIndex Idx(int id, string smiles, string type = null, float min = 0) =>
        new StructureIndex { productRID = id, smiles = smiles, indexFilePath = Path.Combine(dir, "index"), searchType = type, similarMin = min };

    /// <summary>
    /// Packs two folders into indexFilePath, reactions first and products second, separated by a
    /// newline. ReactionSave_KeepsReactionsInTheReactionIndex checks that both are gone after
    /// ReactionReset.
    /// </summary>
    StructureIndex Rx(int id, string smiles, string type = null) =>
        new StructureIndex { productRID = id, smiles = smiles, indexFilePath = Reactions + "\n" + Products, searchType = type };

    /// <summary>
    /// A new empty options dictionary on every access, so no call can see options left by another.
    /// </summary>
    static Dictionary<string, object> None => new Dictionary<string, object>();
    static JToken Json(byte[] b) => JToken.Parse(Encoding.UTF8.GetString(b));
    /// <summary>
    /// Pulls the "struct" field out of a UTF-8 JSON reply.
    /// </summary>
    static string Struct(byte[] b) => (string)Json(b)["struct"];

    [Fact]
    public void StructureIsConvertedDescribedRenderedAndIndexed()
    {
        // The input "OCC" comes back from the smiles property below as "CCO", which shows that the
        // properties are computed from the converted molfile and not from the input text.
        var mol = Json(KetcherServices.Convert(new ConvertCommandData { @struct = "OCC", output_format = ChemicalMimeType.Mol, options = None }));
        Assert.Equal(ChemicalMimeType.Mol, (string)mol["format"]);
        var p = Json(StructureSearch.GetMolPropertys((string)mol["struct"]));
        Assert.Equal(new[] { "46.068", "C2 H6 O", "CCO", "InChI=1S/C2H6O/c1-2-3/h3H,2H2,1H3", "LFQSCWFLJHTTHZ-UHFFFAOYSA-N" },
            new[] { "molecularWeight", "molecularFormula", "smiles", "inchi", "inchiKey" }.Select(k => (string)p[k]));
        // 1.3856 is the same coordinate that appears in the InChI AuxInfo expected by
        // Convert_WritesTheAskedFormatAndLabelsIt.
        Assert.Contains("1.3856", Struct(KetcherServices.Layout(new LayoutCommandData { @struct = "OCC", options = None })));
        byte[] png = StructureSearch.GetImageBySmiles("{\"smiles\":\"CCO\",\"size\":120}");
        // Code page 28591 is ISO-8859-1, which maps bytes 0 to 255 one to one, so the 0x89 of the
        // PNG signature survives decoding.
        Assert.Equal("\x89PNG", Encoding.GetEncoding(28591).GetString(png, 0, 4));
        using (var image = new Bitmap(new MemoryStream(png))) Assert.Equal(new Size(120, 120), image.Size);
        StructureSearch.Product.Save(Idx(1, "c1ccccc1O"), sid);
        StructureSearch.Product.Save(Idx(2, "CCO"), sid);
        // A benzene substructure query over phenol (1) and ethanol (2) matches 1 alone, and the
        // result starts with a comma.
        Assert.Equal(",1", StructureSearch.Product.Search(Idx(0, "c1ccccc1", "Sub"), sid));
    }

    /// <summary>
    /// "[Na+].[Cl-]" has its plus signs inside brackets and a dot, not an arrow, so it is not a
    /// reaction. The backslash case puts the bracket after another character.
    /// </summary>
    [Theory]
    [InlineData("CC>>CCO", true)]
    [InlineData("$RXN\n", true)]
    [InlineData("[Na+].[Cl-]", false)]
    [InlineData("\\[Na+]", false)]
    [InlineData("CCO", false)]
    public void IsReact_TakesArrowsRxnfilesAndPlusOutsideBracketsAsReaction(string smiles, bool reaction)
    {
        Assert.Equal(reaction, KetcherServices.IsReact(smiles));
    }

    [Theory]
    [InlineData(ChemicalMimeType.DaylightSmiles, "OCC")]
    [InlineData(ChemicalMimeType.ExtendedSmiles, "CCO")]
    [InlineData(ChemicalMimeType.DaylightSmarts, "[#8]-[#6]-[#6]")]
    [InlineData(ChemicalMimeType.InChI, "InChI=1S/C2H6O/c1-2-3/h3H,2H2,1H3")]
    [InlineData(ChemicalMimeType.InChIAuxInfo, "<InChI version=\"InChI=1S/C2H6O/c1-2-3/h3H,2H2,1H3\" auxInfo=\"AuxInfo=1/0/N:3,2,1/rA:3OCC/rB:s1;s2;/rC:-1.3856,.8,0;;1.3856,.8,0;\"></InChI>")]
    [InlineData("text/unknown", "")]
    public void Convert_WritesTheAskedFormatAndLabelsIt(string format, string expected)
    {
        // An unknown format yields an empty struct, but the reply still echoes the requested
        // format.
        var r = Json(KetcherServices.Convert(new ConvertCommandData { @struct = "OCC", output_format = format, options = None }));
        Assert.Equal(expected, (string)r["struct"]);
        Assert.Equal(format, (string)r["format"]);
    }

    /// <summary>
    /// Expected fragments are molfile V2000 lines: bond type 4 is aromatic and 2 is double. Clear
    /// on a reaction yields an atom line at x 1.6, and Convert and GetMolFile turn a reaction into
    /// an rxnfile.
    /// </summary>
    [Theory]
    [InlineData("Aromatize", "C1=CC=CC=C1", "  1  2  4  0")]
    [InlineData("Dearomatize", "c1ccccc1", "  1  2  2  0")]
    [InlineData("Clear", "CC>>CCO", "    1.6000    0.0000    0.0000 C")]
    [InlineData("CalculateCip", "C[C@H](N)O", "  4  3  0  0  1")]
    [InlineData("Convert", "CC>>CCO", "$RXN")]
    [InlineData("MolFile", "CC>>CCO", "$RXN")]
    public void StructureJobs_GiveMolfileOrRxnfileOfTheirResult(string job, string smiles, string expected)
    {
        string result;
        switch (job)
        {
            case "Aromatize": result = Struct(KetcherServices.Aromatize(new AromatizeCommandData { @struct = smiles, options = None })); break;
            case "Dearomatize": result = Struct(KetcherServices.Dearomatize(new DearomatizeCommandData { @struct = smiles, options = None })); break;
            case "Clear": result = Struct(KetcherServices.Clear(new LayoutCommandData { @struct = smiles, options = None })); break;
            case "CalculateCip": result = Struct(KetcherServices.CalculateCip(new CalculateCipCommandData { @struct = smiles, options = None })); break;
            case "Convert": result = Struct(KetcherServices.Convert(new ConvertCommandData { @struct = smiles, output_format = ChemicalMimeType.Mol, options = None })); break;
            // The default branch covers "MolFile", the one job that goes through StructureSearch
            // and returns raw bytes, not JSON.
            default: result = Encoding.UTF8.GetString(StructureSearch.GetMolFile(smiles)); break;
        }
        Assert.Contains(expected, result);
    }

    [Theory]
    [InlineData("", "valence,radicals")]
    [InlineData("radicals", "radicals")]
    public void Check_RunsTheListedChecksOrAllWhenNoneListed(string types, string found)
    {
        // The first carbon has five neighbours, which trips the valence check, and [CH3] is a
        // radical.
        var data = new CheckCommandData { @struct = "C(C)(C)(C)(C)C.[CH3]", options = None };
        // RemoveEmptyEntries makes "" add nothing, so the empty case runs with an empty types
        // list.
        data.types.AddRange(types.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
        var r = (JObject)Json(KetcherServices.Check(data));
        // Compares the reply's property names in order: all checks give valence then radicals, and
        // asking for "radicals" alone gives just that key.
        Assert.Equal(found.Split(','), r.Properties().Select(q => q.Name));
    }

    [Theory]
    [InlineData("CCO", "C2 H6 O")]
    [InlineData("CC>>CCO", "Reactant C2 H6\n\nReactant C2 H6 O\n")]
    [InlineData("[Na+].[Cl-]", "Cl Na")]
    public void Calculate_LabelsEachMoleculeOfAReactionReactant(string smiles, string formula)
    {
        // For a reaction, each molecule gets its own "Reactant" line with a blank line between
        // them. The salt's two ions are merged into one formula, "Cl Na".
        var r = Json(KetcherServices.Calculate(new CalculateCommandData { @struct = smiles }));
        Assert.Equal(formula, (string)r["grossFormula"]);
    }

    [Fact]
    public void Properties_SplitAReactionIntoItsMolecules()
    {
        // A reaction splits into its reactant and product, while a plain molecule gives one entry.
        Assert.Equal(new[] { "CC", "CCO" }, Json(StructureSearch.GetReactionPropertys("CC>>CCO")).Select(m => (string)m["smiles"]));
        Assert.Single(Json(StructureSearch.GetReactionPropertys("CCO")));
        var p = Json(StructureSearch.GetMolPropertys("CC>>CCO"));
        // For a reaction, GetMolPropertys joins the per-molecule weights with <br /> and leaves
        // inchi empty.
        Assert.Equal(":30.069g/mol<br />:46.068g/mol", (string)p["molecularWeight"]);
        Assert.Equal("", (string)p["inchi"]);
    }

    [Fact]
    public void Recognize_NeverReadsAnEarlierRunsOutput()
    {
        // A temp.mol left in the working directory would hold readable content. The test passes
        // only if Recognize fails with an IOException instead of returning that file's contents.
        string earlier = Path.Combine(Environment.CurrentDirectory, "temp.mol");
        File.WriteAllText(earlier, "CCO");
        try
        {
            // The recognition tool is not here, so this run leaves no output of its own to read.
            Assert.ThrowsAny<IOException>(() => KetcherServices.Recognize(new byte[] { 1 }));
        }
        finally
        {
            // Runs even when the assertion fails, so the stray file cannot affect later runs.
            File.Delete(earlier);
        }
    }

    [Fact]
    public void Image_SizeZeroFallsBackTo400()
    {
        // A size of 0 in the request gives a 400 by 400 image, and a reaction string is accepted
        // here too.
        using (var image = new Bitmap(new MemoryStream(StructureSearch.GetImageBySmiles("{\"smiles\":\"CC>>CCO\",\"size\":0}"))))
            Assert.Equal(new Size(400, 400), image.Size);
    }

    [Theory]
    [InlineData("Sub", "c1ccccc1", 0f, ",1,2,4")]
    [InlineData("Sub", "N", 0f, "")]
    [InlineData("Sim", "c1ccccc1", 0.5f, ",2,4")]
    [InlineData("Exa", "C1=CC=CC=C1", 0f, ",2")]
    [InlineData("Any", "C", 0f, "")]
    public void Search_ListsMatchingIdsWithLeadingCommas(string type, string smiles, float min, string ids)
    {
        // Saved as ids 1 to 4: phenol, benzene, ethanol and toluene.
        string[] saved = { "c1ccccc1O", "c1ccccc1", "CCO", "Cc1ccccc1" };
        for (int i = 0; i < saved.Length; i++) StructureSearch.Product.Save(Idx(i + 1, saved[i]), sid);
        // Sub benzene finds the three rings (1,2,4). Sim at 0.5 keeps benzene and toluene. Exa
        // with Kekulé benzene finds id 2, so aromatic and Kekulé forms count as equal. No match,
        // or the "Any" type, gives "" with no comma.
        Assert.Equal(ids, StructureSearch.Product.Search(Idx(0, smiles, type, min), sid));
    }

    [Fact]
    public void Save_ReplacesTheIdsStructureAndEmptySmilesClearsIt()
    {
        var product = StructureSearch.Product;
        product.Save(Idx(1, "CCO"), sid);
        product.Save(Idx(1, "CCN"), sid);
        // Saving id 1 a second time replaces its structure, so CCO no longer matches and CCN does.
        Assert.Equal(("", ",1"), (product.Search(Idx(0, "CCO", "Exa"), sid), product.Search(Idx(0, "CCN", "Exa"), sid)));
        // Empty smiles removes the record from the index.
        product.Save(Idx(1, ""), sid);
        Assert.Equal("", product.Search(Idx(0, "CCN", "Exa"), sid));
    }

    [Fact]
    public void Index_OpensSavedFilesAndResetStartsAfresh()
    {
        var product = StructureSearch.Product;
        product.Save(Idx(1, "CCO"), sid);
        // A different system id has nothing cached, yet it still finds id 1 because it opens the
        // index files saved in the same folder.
        int other = Interlocked.Increment(ref lastId);
        Assert.Equal(",1", product.Search(Idx(0, "CCO", "Exa"), other));
        product.Reset(Idx(0, ""), sid);
        product.Reset(Idx(0, ""), other);
        // After resetting both ids, the index folder itself is gone.
        Assert.False(Directory.Exists(Idx(0, "").indexFilePath));
        product.Save(Idx(2, "CCN"), sid);
        // Only id 2 is found, which shows the reset dropped id 1 and saving afterwards rebuilds
        // the index.
        Assert.Equal(",2", product.Search(Idx(0, "C", "Sub"), sid));
    }

    [Fact]
    public void ReactionSave_KeepsReactionsInTheReactionIndex()
    {
        StructureSearch.ReactionSave(Rx(1, "CC>>CCO"), sid);
        // The query "C>>" is a reaction with one carbon as reactant and an empty product side.
        Assert.Equal(",1", StructureSearch.ReactionSearch(Rx(0, "C>>", "Sub"), sid));
        StructureSearch.ReactionSave(Rx(1, "CCO"), sid);
        // Resaving id 1 as a plain molecule takes it out of the reaction index.
        Assert.Equal("", StructureSearch.ReactionSearch(Rx(0, "C>>", "Sub"), sid));
        StructureSearch.ReactionReset(Rx(0, ""), sid);
        Assert.False(Directory.Exists(Reactions) || Directory.Exists(Products));
    }
}

/// <summary>PdfCreate.PrintToPdf. The PDF text is read back with poppler's pdftotext.</summary>
public class CyvavoPdfTests
{
    /// <summary>
    /// All four margins start at "0". The body goes under the "header" key, and the HTML header and
    /// footer go under their own keys.
    /// </summary>
    static Dictionary<string, string> Page(string body, string headerHtml = "", string footerHtml = "") => new Dictionary<string, string> {
        { "left", "0" }, { "right", "0" }, { "top", "0" }, { "bottom", "0" }, { "header", body }, { "headerHtml", headerHtml }, { "footerHtml", footerHtml } };

    static string PdfToText(byte[] pdf, string options)
    {
        string file = Path.GetTempFileName();
        try
        {
            File.WriteAllBytes(file, pdf);
            // The trailing "-" makes pdftotext write to standard output, which is read back as
            // UTF-8 so the CJK text survives.
            var start = new ProcessStartInfo("pdftotext", options + " \"" + file + "\" -") { UseShellExecute = false, RedirectStandardOutput = true, StandardOutputEncoding = Encoding.UTF8 };
            // The output is read to its end before the process object is disposed.
            using (var process = Process.Start(start)) // needs Debian's poppler-utils
                return process.StandardOutput.ReadToEnd();
        }
        finally { File.Delete(file); }
    }

    [Fact]
    public void PrintToPdf_HoldsHeaderBodyAndFooter()
    {
        var page = Page("样品报告 Body", "<b>Page header</b>", "Page footer");
        // 36-point margins on every side, so the header and footer do not crowd the body.
        page["left"] = page["right"] = page["top"] = page["bottom"] = "36";
        byte[] pdf = new PdfCreate().PrintToPdf(page);
        Assert.Equal("%PDF", Encoding.ASCII.GetString(pdf, 0, 4));
        // Blank lines and padding are dropped, leaving the header, body and footer in page order.
        Assert.Equal(new[] { "Page header", "样品报告 Body", "Page footer" },
            PdfToText(pdf, "").Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0));
    }

    [Theory]
    [InlineData("left", "BODY", "xMin")]
    [InlineData("right", "<p style=\"text-align:right\">BODY</p>", "xMax")]
    [InlineData("top", "BODY", "yMin")]
    public void PrintToPdf_PutsEachMarginOnItsOwnSide(string key, string body, string edge)
    {
        // Renders with one margin set to the given points and returns the first word's distance
        // from that edge. For xMax it subtracts xMax from the page width, so all three cases
        // measure inward.
        double Edge(string points)
        {
            var page = Page(body);
            page[key] = points;
            string box = PdfToText(new PdfCreate().PrintToPdf(page), "-bbox");
            // Takes the named attribute of the first <word> element in pdftotext's -bbox HTML.
            double at = double.Parse(Regex.Match(box, "<word [^>]*" + edge + "=\"([0-9.]+)\"").Groups[1].Value, CultureInfo.InvariantCulture);
            return edge == "xMax" ? double.Parse(Regex.Match(box, "width=\"([0-9.]+)\"").Groups[1].Value, CultureInfo.InvariantCulture) - at : at;
        }
        // A 144-point margin should shift the word by about 144 points. The 140 to 148 range
        // allows for rounding in the reported boxes.
        Assert.InRange(Edge("144") - Edge("0"), 140, 148);
    }
}
