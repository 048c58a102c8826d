/*
 * Packs a DateTime's Kind into the top two bits and its Ticks below.
 */
using System;

namespace SwdeLib.Utils
{
    public sealed class HashUtil
    {
        public static UInt64 GenerateHash(DateTime when)
        {
            UInt64 kind = (UInt64)when.Kind;
            return (kind << 62) | ((UInt64)when.Ticks);
        }
    }
}
