/*
 * A silviculture-regime dictionary whose five codes, label and element name silvicultureCd go to
 * DictionaryBase; the parameterless constructor passes isNullable as false.
 */
using System;
using System.Xml.Serialization;

namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Dictionaries
{
    /// <summary>
    /// Słownik kodów reżimu hodowlanego w drzewostanie.
    /// </summary>
    public class SilvicultureDic : DictionaryBase
    {
        private static String[] _listOfAcceptedCodes = new String[] { "GP", "GPZ", "GZ", "O", "S" };

        public SilvicultureDic(bool isNullable)
            : base(_listOfAcceptedCodes, "Gospodarstwo", "silvicultureCd", isNullable) { }

        public SilvicultureDic()
            : this(false) { }
    }
}
