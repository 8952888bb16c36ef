/*
 * Converts a message string into another string, such as a translated text.
 */
namespace cyvavo.utilities
{
	public delegate string BELanguageConvert(string msg);
}
