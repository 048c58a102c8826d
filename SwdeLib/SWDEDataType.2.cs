/*
 * Fixed set of nine attribute data types, each a code with a descriptive name, where parse returns
 * the shared instance for a code. The code-to-instance table is filled on the first parse call and
 * reused afterwards, and unknown codes raise ArgumentException.
 */
using System;
using System.Collections.Generic;

namespace SwdeLib
{
    public class SwdeDataType : SwdeObject
    {
        /// <summary>
        /// Protected, so subclasses can create further instances, but parse resolves only the nine
        /// registered below.
        /// </summary>
        protected SwdeDataType(string code, string name)
            :
            base(code, name)
        {
        }

        public static SwdeDataType parse(string code)
        {
            if (allDataTypes == null)
            {
                // A capacity of 10 holds all nine entries without resizing.
                allDataTypes = new Dictionary<string, SwdeDataType>(10);

                allDataTypes.Add(DH.getCode(), DH);
                allDataTypes.Add(DN.getCode(), DN);
                allDataTypes.Add(FL.getCode(), FL);
                allDataTypes.Add(HR.getCode(), HR);
                allDataTypes.Add(LN.getCode(), LN);
                allDataTypes.Add(NO.getCode(), NO);
                allDataTypes.Add(SL.getCode(), SL);
                allDataTypes.Add(UL.getCode(), UL);
                allDataTypes.Add(ZN.getCode(), ZN);
            }

            // Lookup is exact: "ZN" resolves to the ZN instance, "zn" throws below, and a null
            // code throws ArgumentNullException from ContainsKey.
            if (allDataTypes.ContainsKey(code))
            {
                return allDataTypes[code];
            }
            else
            {
                throw new ArgumentException(String.Format("Nieobsługiwany kod typu atrybutu: '{0}'!", code));
            }
        }

        readonly public static SwdeDataType DH = new SwdeDataType("DH", "data + czas");
        readonly public static SwdeDataType DN = new SwdeDataType("DN", "data");
        readonly public static SwdeDataType FL = new SwdeDataType("FL", "zmiennoprzecinkowy");
        readonly public static SwdeDataType HR = new SwdeDataType("HR", "czas");
        readonly public static SwdeDataType LN = new SwdeDataType("LN", "logiczny");
        readonly public static SwdeDataType NO = new SwdeDataType("NO", "liczba całkowita");
        readonly public static SwdeDataType SL = new SwdeDataType("SL", "słownikowy");
        readonly public static SwdeDataType UL = new SwdeDataType("UL", "ułamkowy");
        readonly public static SwdeDataType ZN = new SwdeDataType("ZN", "znakowy");

        /// <summary>
        /// Stays null until the first parse call fills it.
        /// </summary>
        private static Dictionary<string, SwdeDataType> allDataTypes = null;
    }
}
