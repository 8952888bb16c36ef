using cyvavo.utilities;

namespace Strings
{
    /// <summary>
    /// Another name of the hidden string table; forwards to Laguage.
    /// </summary>
    internal static class StringTable
    {
        internal static string Get(int id) => Laguage.Current.GetWords(id);
    }
}
