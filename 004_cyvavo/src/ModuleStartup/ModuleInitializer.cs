/*
 * Declares an internal class whose Initialize method has an empty body.
 */
using System.Runtime.CompilerServices;

namespace ModuleStartup
{
	internal class ModuleInitializer
	{
		private static bool initialized;

		internal static void Initialize()
		{
		}
	}
}
