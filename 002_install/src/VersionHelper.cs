/*
 * Parses a key:value text file into a BrimevoProductVersion, one pair per line.
 */
using System.IO;
using System.Text;

namespace install
{
    public class VersionHelper
    {
        /// <summary>
        /// A missing file returns a record with ProductType 0 and null strings. A non-numeric
        /// ProductType throws FormatException.
        /// </summary>
        public BrimevoProductVersion Get(string path)
        {
            BrimevoProductVersion prd = new BrimevoProductVersion();
            if (File.Exists(path))
            {
                using (StreamReader sr = new StreamReader(path, Encoding.UTF8))
                {
                    string line;
                    while ((line = sr.ReadLine()) != null)
                    {
                        // Keys are matched case-sensitively and values are not trimmed. Text after
                        // a second colon is dropped, so "Version:1.2:3" gives "1.2". Unknown keys
                        // are ignored, and a repeated key keeps its last value.
                        string[] split = line.Split(':');
                        if (split[0] == "ProductType")
                            prd.ProductType = System.Convert.ToInt32(split[1]);
                        else if (split[0] == "ProductName")
                            prd.ProductName = split[1];
                        else if (split[0] == "Version")
                            prd.Version = split[1];
                    }
                }
            }
            return prd;
        }
    }
}
