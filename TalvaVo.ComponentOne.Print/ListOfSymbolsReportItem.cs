/*
 * Holds one report list-of-symbols entry: an order index, the code Cd and an editable description,
 * plus a combined key and a group heading chosen from the order index.
 */
using System;

using System.Windows.Forms;

using TalvaVo.Configuration;
using TalvaVo.Logging;
using TalvaVo.DBManager;

using TalvaVo.Windows.Components;

namespace TalvaVo.ComponentOne.Print
{
    class ListOfSymbolsReportItem
    {
        public int OrderIdx { get; private set; }
        public string Cd { get; private set; }
        public string Description { get; set; }
        public string UniqueKey
        {
            // Joins index and code with a dot, so index 3 and code "AB" give "3.AB".
            get { return String.Format("{0}.{1}", this.OrderIdx, this.Cd); }
        }

        public ListOfSymbolsReportItem(int orderIdx, string cd)
        {
            this.OrderIdx = orderIdx;
            this.Cd = cd;
        }


        public string ItemGroupName
        {
            get
            {
                switch (this.OrderIdx)
                {
                    case 1: return "SKRÓTY NAZW DRZEW";
                    case 3: return "SKRÓTY TYPÓW TERENU";
                    case 4: return "SKRÓTY WSKAZAŃ GOSPODARCZYCH";
                    // Only indices 1, 3 and 4 have a heading; any other index, 2 included, throws
                    // when read.
                    default: throw new NotSupportedException();
                }
            }
        }
    }
}
