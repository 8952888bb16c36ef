/*
 * Marks a field as Detached, Modified or Added; Detached is the default.
 */
using System;
using System.Runtime.CompilerServices;

namespace cyvavo.orm
{
	[Serializable]
	public enum FieldState
	{
		Detached,
		Modified,
		Added
	}
}
