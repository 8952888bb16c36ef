using System.Collections.Generic;

namespace cyvavo.utilities
{
    /// <summary>
    /// The product's hidden string table, shared by StringTable.Get and EncodedStrings.Get. Its
    /// words are not in this build, so every lookup throws an exception that names the id.
    /// </summary>
    public class Laguage
    {
        public static readonly Laguage Current = new Laguage();

        public string GetWords(int id)
        {
            throw new KeyNotFoundException("The hidden string " + id + " is not in this build.");
        }
    }
}
