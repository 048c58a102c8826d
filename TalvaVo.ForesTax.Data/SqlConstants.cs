/*
 * Supplies a public SELECT * FROM template whose {0} takes a table name.
 */
using System;

namespace TalvaVo.ForesTax.Data
{
    public sealed class SqlConstants
    {
        public static readonly string SELECT_ALL_FROM_TABLE_TEMPLATE =
            "SELECT *" + Environment.NewLine +
            "FROM {0}" + Environment.NewLine;

        public SqlConstants()
        {
        }
    }
}
