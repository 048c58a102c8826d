/*
 * A tree-stock dictionary that gives DictionaryBase its seven codes, a label and the element name
 * treeStockCd; the parameterless constructor makes it non-nullable.
 */
using System;

namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Dictionaries
{
    /// <summary>
    /// Słownik kodów zwarcia drzew w warstwie
    /// </summary>
    public class TreeStockDic : DictionaryBase
    {
        private static String[] _listOfAcceptedCodes = new String[] { "B DUŻE", "DUŻE", "NADM", "PRZ LUŹ", "PRZ UM", "UM DUŻE", "UM PRZ" };

        public TreeStockDic(bool isNullable)
            : base(_listOfAcceptedCodes, "Zwarcie drzew w warstwie", "treeStockCd", isNullable) { }

        public TreeStockDic()
            : this(false) { }
    }
}
