/*
 * Packs the DateTimeKind into the top two bits and the tick count into the remaining 62, giving a
 * 64-bit value that differs for different instants or kinds.
 */
using System;

namespace SwdeLib.Utils {
	public sealed class HashUtil {
		public static ulong GenerateHash(DateTime when) {
			ulong kind = (ulong)(int)when.Kind;
			return (kind << 62) | (ulong)when.Ticks;
		}
	}
}
