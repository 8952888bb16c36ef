// Calls cyvavo's jobs on input made here and prints short results. The hidden strings stop the
// lambda-to-SQL and upgrade jobs; that stop is printed, not worked around.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using cyvavo.orm;
using cyvavo.soft.manager;
using cyvavo.soft.manager.models;
using cyvavo.utilities;
using cyvavo.velvilix.sdk;

namespace CyvavoExample
{
    class Row : TableBase
    {
        public Row() { Schema = new Schema { TableName = "T_Row", PrimaryKeys = new[] { "Id" } }; }
        public int Id { get; set; }
    }

    static class Program
    {
        static void Main()
        {
            Console.WriteLine("TransToBigChinese(1234.56): " + StringHelper.TransToBigChinese(1234.56m));
            Console.WriteLine("GetBigYear(2024-05-01): " + StringHelper.GetBigYear(new DateTime(2024, 5, 1)));
            Console.WriteLine("GetMD5(\"cyvavo\"): " + StringHelper.GetMD5("cyvavo"));
            DH.GetMinAndMax(DH.Date2TimeSpan(new DateTime(2024, 5, 1)), DatePart.Week, out int min, out int max);
            Console.WriteLine("week of 2024-05-01: " + DH.TimeSpan2Date(min).ToString("yyyy-MM-dd HH:mm:ss") + " .. " + DH.TimeSpan2Date(max).ToString("yyyy-MM-dd HH:mm:ss"));

            // The key is the caller's to set; AES takes 16, 24 or 32 bytes.
            APIDataPackValidate.APIDataPackEncryptKey = "example-key-0123";
            var pack = new APIDataPack("payload", "openid-1");
            Console.WriteLine("API pack signed " + pack.code + ", valid: " + new APIDataPackValidate().Validate(pack));
            pack.data = "changed";
            Console.WriteLine("data changed, valid: " + new APIDataPackValidate().Validate(pack) + " (" + pack.status + ")");

            Console.WriteLine("menu groups: " + VelvilixMenu.GetAll().Count + ", without settings: " + VelvilixMenu.GetAll(false).Count);

            var convert = new ConvertCommandData { @struct = "OCC", output_format = ChemicalMimeType.Mol, options = new Dictionary<string, object>() };
            string json = Encoding.UTF8.GetString(KetcherServices.Convert(convert));
            string molfile = JsonHelper.Deserialize<ConvertCommandData>(json).@struct;
            Console.WriteLine("OCC as molfile, counts line: " + molfile.Split('\n')[3]);
            Console.WriteLine("properties of CCO: " + Encoding.UTF8.GetString(StructureSearch.GetMolPropertys("CCO")));

            string dir = Path.Combine(Path.GetTempPath(), "cyvavo_example_" + Guid.NewGuid().ToString("N"));
            StructureSearch.Product.Save(new StructureIndex { productRID = 1, smiles = "c1ccccc1O", indexFilePath = dir }, 1);
            StructureSearch.Product.Save(new StructureIndex { productRID = 2, smiles = "CCO", indexFilePath = dir }, 1);
            var query = new StructureIndex { smiles = "c1ccccc1", searchType = "Sub", indexFilePath = dir };
            Console.WriteLine("index: phenol = 1, ethanol = 2; benzene substructure finds \"" + StructureSearch.Product.Search(query, 1) + "\"");
            StructureSearch.Product.Reset(query, 1);

            var page = new Dictionary<string, string> { { "left", "36" }, { "right", "36" }, { "top", "36" }, { "bottom", "36" },
                { "header", "<h1>Report</h1><p>Ethanol, C2H6O</p>" }, { "headerHtml", "cyvavo example" }, { "footerHtml", "page footer" } };
            string pdf = Path.Combine(Path.GetTempPath(), "cyvavo_example.pdf");
            File.WriteAllBytes(pdf, new PdfCreate().PrintToPdf(page));
            Console.WriteLine("PDF: " + new FileInfo(pdf).Length + " bytes at " + pdf);

            try { new DQ<Row>().Where(r => r.Id == 1); }
            catch (Exception e) { Console.WriteLine("DQ Where stops: " + e.Message); }
            try { new JaltetoUpgrade(); }
            catch (Exception e) { Console.WriteLine("JaltetoUpgrade stops: " + e.Message); }
        }
    }
}
