using cyvavo.utilities;

namespace cyvavo.orm.Lambda
{
    /// <summary>
    /// Another name of the hidden string table; forwards to Laguage.
    /// </summary>
    internal static class EncodedStrings
    {
        internal static string Get(int id) => Laguage.Current.GetWords(id);
    }
}
