/*
 * Two send-key values, 1 and 2, both marked Obsolete, so any reference is flagged with the
 * replacement hint shown.
 */
using System;

namespace UniversalFunctions.Functions.Macro.Model
{
    // NOWARN
	public enum CommonSendKeys
	{
		[Obsolete("Use the full formatted search macro command with 1 arguments instead. Short example: query:1")]
		FormattedSearch = 1,
		[Obsolete("Set activation arguments with 2 arguments instead. Short example: SetArgs:ObjectType;DocEntry")]
		Print = 2
	}
}
