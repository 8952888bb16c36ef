/*
 * Reads a product's details from a UTF-8 text file of name:value lines, filling ProductType,
 * ProductName and Version. A missing file yields an object whose fields keep their defaults.
 */
using cyvavo.utilities;
using System.IO;
using System.Text;

namespace cyvavo.utilities
{
    public class BrimevoProductVersion
    {
        public int ProductType;
        public string ProductName;
        public string Version;
        public string ApplicationPath;
    }
    public class VersionHelper
    {
        public BrimevoProductVersion Get(string path)
        {
            BrimevoProductVersion result = new BrimevoProductVersion();
            if (File.Exists(path))
                using (StreamReader sr = new StreamReader(path, Encoding.UTF8))
                {
                    string line;
                    while ((line = sr.ReadLine()) != null)
                    {
                        // Only the text between the first and second colon is kept as the value. A
                        // recognised name with no colon fails on a[1], and unknown names are
                        // skipped.
                        string[] a = line.Split(':');
                        if (a[0] == "ProductType") result.ProductType = TH.GetInt32(a[1]);
                        else if (a[0] == "ProductName") result.ProductName = a[1];
                        else if (a[0] == "Version") result.Version = a[1];
                    }
                }
            return result;
        }
    }
}
