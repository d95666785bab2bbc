/*
 * Enums for JSON text layout (compact or indented) and node kinds, with Custom set to 0xFF.
 */
using System;

namespace SimpleJSON
{
	public enum JSONTextMode
	{
		Compact,
		Indent
	}

	public enum JSONNodeType
	{
		Array = 1,
		Object = 2,
		String = 3,
		Number = 4,
		NullValue = 5,
		Boolean = 6,
		None = 7,
		Custom = 0xFF,
	}
}
