/*
 * Defines XML-serializable classes for a forest dataset, plus several code dictionaries derived
 * from DictionaryBase. Each dictionary passes a static array of accepted code strings, a label, an
 * element name and a nullability flag to the base constructor, and its parameterless constructor
 * chains with false. The node classes create their wrapper objects in their constructors and
 * expose each wrapper's Value as an object property, which XmlSerializer maps to a string element.
 * List properties serialize as repeated sibling elements. Dispose runs from parent to child
 * through dictionary fields, list items and geometry, and classes that own lists clear them and
 * set them to null.
 */
using System;
using System.Xml.Serialization;
using PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Geometry;
using PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Dictionaries;
using PL.ZALREVAN.BDL.SwdlSchema.XmlTypes;
using System.Collections.Generic;
using System.Xml.Schema;

namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Dictionaries
{
    /// <summary>
    /// Słownik gatunków drzew.
    /// </summary>
    /// <remarks>
    /// Definicja kodu pobrana z definicji XSD.
    /// Walidacja odbywa się w oparciu o listę akceptowanych wartości.
    /// </remarks>
    public class SpeciesDic : DictionaryBase
    {
        /// <summary>
        /// Static and shared by every SpeciesDic instance, so each instance hands the same array to
        /// DictionaryBase. Codes are matched exactly as written, and several contain Polish letters
        /// such as Ł, Ś or Ż. A code typed with the plain Latin letter in their place is a
        /// different string.
        /// </summary>
        private static string[] _listOfAcceptedCodes = new string[] { "ABI.AL.AU", "ABI.AL.FA", "ABI.AL.PE", "ABI.AL.PY", "ABI.FA", "ABI.PI", "ABI.SA.MA", "ABI.SA.NE", "ACE.NE.AU", "ACE.NE.AV", "ACE.NE.OD", "ACE.NE.VA", "ACE.PA.AT", "ACE.PL.CK", "ACE.PL.DR", "ACE.PL.FB", "ACE.PL.GL", "ACE.PL.LO", "ACE.PL.RE", "ACE.PL.SC", "ACE.PS.LE", "ACE.PS.PH", "ACE.PS.PU", "ACE.PS.SL", "ACE.PS.WO", "ACE.SA.LU", "ACE.SA.PY", "ACE.SA.WI", "AES.HI.BA", "AES.HI.PA", "AES.HI.PY", "AES.HI.UM", "AGR", "AK", "AKT.O", "AKT.P", "ALN.IN.LA", "ALN.IN.PE", "AMB.A", "AMF.K", "ARA.C", "ARA.W", "ARO.C", "AZA.G", "AZA.J", "AZA.P", "BER", "BER.AG.PR", "BER.AT.NA", "BER.B", "BER.C", "BER.C.PUR", "BER.G", "BER.GA.LA", "BER.HYB.C", "BER.J", "BER.K", "BER.T", "BER.TH.AT", "BER.VU.AT", "BER.W", "BER.WI", "BET.PE.DA", "BET.PE.FA", "BET.PE.OY", "BET.PE.PU", "BET.PE.YO", "BET.PU.CA", "BEZ.C", "BEZ.K", "BK", "BKP", "BKW", "BOŻ.G", "BRZ", "BRZ.C", "BRZ.H", "BRZ.KA", "BRZ.M", "BRZ.N", "BRZ.O", "BRZ.P", "BST", "BUD.D", "BUD.S", "BUX.SE.SU", "CAR.BE.CO", "CAR.BE.FA", "CAR.BE.QU", "CDR.A", "CDR.C", "CDR.H", "CDR.L", "CEC.DE.CO", "CEC.K", "CED.AT.AR", "CHA.JA.AL", "CIS", "CIS.AD", "CIS.AE", "CIS.FA", "CIS.J", "CIS.K", "CIS.P", "COR.AL.AR", "COR.AL.GO", "COR.AL.KE", "COR.AL.SI", "COR.AL.SP", "COR.AL.SV", "COR.AL.V", "COR.AV.AU", "COR.AV.C", "COR.AV.FU", "COR.AV.HE", "COR.AV.P", "COR.ST.FL", "COT.BU.FL", "COT.CO.PU", "COT.CO.RU", "COT.DA.RA", "CPK.B", "CPR.W", "CPS.L", "CRA.MO.BI", "CRA.MO.ST", "CRA.OX.CA", "CRA.OX.PL", "CRA.OX.PS", "CRA.OX.RP", "CYP.G", "CYP.G.FN", "CYP.G.N", "CYP.G.PA", "CYP.L", "CYP.L.AL", "CYP.L.AU", "CYP.L.EG", "CYP.L.LA", "CYP.N", "CYP.N.P", "CYP.T", "CYP.T.NG", "CYP.Z", "CZM", "CZM.P", "CZR", "CZR.P", "DB", "DB.B", "DB.BI", "DB.BŁ", "DB.BU", "DB.C", "DB.D", "DB.K", "DB.O", "DB.S", "DB.SZ", "DB.W", "DBK.O", "DER.B", "DER.J", "DER.K", "DER.R", "DER.Ś", "DEU.GR.CA", "DEU.GR.GR", "DEU.SC.CA", "DEU.SC.PL", "DEU.SC.PR", "DEU.SC.VA", "DG", "DG.S", "DŁW.A", "DŁW.O", "EGZ.W", "EUO.FO.GR", "EUO.FO.RA", "EUO.NA.TU", "FAG.SI.AS", "FAG.SI.AT", "FAG.SI.CU", "FAG.SI.FA", "FAG.SI.PE", "FAG.SI.RO", "FAG.SI.ZL", "FOR.IN.DE", "FOR.IN.NA", "FOR.IN.PR", "FOR.IN.SP", "FOR.IN.SS", "FOR.IN.VI", "FOR.SU.FO", "FOR.SU.SI", "FOT.A", "FRA.EX.AP", "FRA.EX.AU", "FRA.EX.DI", "FRA.EX.EL", "FRA.EX.HP", "FRA.EX.NA", "FRA.EX.PE", "FRA.PE.AU", "FRA.PE.CR", "FRA.PE.LA", "FRS.E", "FRS.K", "FRS.KO", "FRS.M", "FRS.P", "FRS.Z", "FSI.PU.PE", "GB", "GLC.C", "GLC.K", "GLE.TR.IN", "GŁG", "GŁG.D", "GŁG.DL", "GŁG.K", "GŁG.l", "GŁG.O", "GŁG.S", "GŁK.K", "GŁW.C", "GŁW.J", "GR", "GR.O", "GR.W", "GRJ.J", "HAM.JA.FP", "HOR.B", "HOR.K", "HOR.O", "HOR.P", "HYD.AR.GR", "HYD.PA.GR", "IGL.T", "IRG", "IRG.B", "IRG.C", "IRG.D", "IRG.DA", "IRG.DA.CB", "IRG.K", "IRG.P", "IRG.PO", "IRG.R", "IRG.W", "IRG.WK", "IRG.WL", "IWA", "IWA.P", "JAŁ", "JAŁ.C", "JAŁ.C.CG", "JAŁ.C.P", "JAŁ.C.PA", "JAŁ.C.S", "JAŁ.C.V", "JAŁ.DA", "JAŁ.G", "JAŁ.GK", "JAŁ.HI", "JAŁ.K", "JAŁ.Ł", "JAŁ.Ł.BC", "JAŁ.N", "JAŁ.P", "JAŁ.PL", "JAŁ.PL.BC", "JAŁ.PL.DG", "JAŁ.PL.MO", "JAŁ.PL.RP", "JAŁ.PL.WT", "JAŁ.R", "JAŁ.S", "JAŁ.SA", "JAŁ.SA.BD", "JAŁ.SA.T", "JAŁ.SK", "JAŁ.TM", "JAŁ.W", "JAŁ.W.GO", "JAŁ.W.S", "JAŁ.Z", "JAN.B", "JAN.C", "JAN.W", "JAŚ.F", "JAŚ.K", "JAŚ.L", "JAŚ.P", "JAŚ.P.BS", "JAŚ.P.G", "JAŚ.W", "JAŚ.WI", "JAŚ.WL", "JB", "JB.J", "JB.K", "JB.N", "JB.P", "JB.S", "JD", "JD.A", "JD.AL", "JD.B", "JD.BA", "JD.BK", "JD.BO", "JD.D", "JD.F", "JD.G", "JD.GK", "JD.GR", "JD.H", "JD.J", "JD.JP", "JD.K", "JD.KS", "JD.M", "JD.MS", "JD.N", "JD.NI", "JD.NO", "JD.O", "JD.P", "JD.S", "JD.SC", "JD.SL", "JD.SY", "JD.SYB", "JD.T", "JD.V", "JD.VI", "JD.W", "JD.WS", "JD.WS.S", "JEM", "JEM.J", "JEM.R", "JKL", "JRZ", "JRZ.B", "JRZ.M", "JRZ.P", "JRZ.S", "JS", "JS.A", "JS.M", "JS.P", "JŚM.N", "JUD.K", "JUD.P", "JW", "KAL.B", "KAL.H", "KAL.J", "KAL.K", "KAL.KA", "KAL.KR", "KAL.S", "KAL.W", "KAR.C", "KAR.K", "KAR.P", "KAR.PO", "KAR.S", "KER.JA.PL", "KET.S", "KL", "KL.C", "KL.CZ", "KL.CZ.CO", "KL.G", "KL.N", "KL.O", "KL.P", "KL.PA", "KL.PE", "KL.SR", "KL.T", "KLC.P", "KLM.S", "KŁK.K", "KŁO.P", "KOK.W", "KRK.A", "KRU", "KSZ", "KSZ.C", "KSZ.D", "KSZ.G", "KSZ.K", "KSZ.Z", "KT", "KTP.B", "KTP.O", "KTP.P", "KTP.Z", "KUN.C", "LAR.EU.FA", "LAR.EU.GL", "LAR.EU.PE", "LAR.GM.JA", "LAR.GM.OL", "LAR.GM.PR", "LAR.LA.PE", "LAR.LA.PY", "LAR.PE.CO", "LAW.W", "LEU.EU.SU", "LIG", "LIG.A", "LIG.J", "LIG.OB.RE", "LIG.T", "LIG.VU.AT", "LIG.VU.AU", "LIG.VU.CH", "LIG.VU.DE", "LIG.VU.LO", "LIG.VU.PY", "LIL", "LIL.A", "LIL.C", "LIL.H", "LIL.J", "LIL.M", "LIL.P", "LIL.PR", "LIL.W", "LIL.Z", "LON.IN.SE", "LON.SP.AL", "LP", "LP.A", "LP.D", "LP.G", "LP.H", "LP.J", "LP.K", "LP.M", "LP.NO", "LP.S", "LP.SR", "LP.W", "LSZ", "LSZ.P", "LSZ.T", "LWŚ.W", "MAG.D", "MAG.G", "MAG.J", "MAG.K", "MAG.N", "MAG.P", "MAG.PA", "MAG.S", "MAG.SO.AL", "MAG.SO.AM", "MAG.SO.LE", "MAG.SO.NI", "MAG.SO.SP", "MAH", "MAK.P", "MAL.PU.PA", "MD", "MD.A", "MD.C", "MD.CZ", "MD.D", "MD.E", "MD.H", "MD.J", "MD.K", "MD.M", "MD.NO", "MD.P", "MD.S", "MD.Z", "MD.ZD", "MDK.C", "MIG", "MIG.K", "MIG.T", "MIŁ.D", "MIŁ.D.F", "MIŁ.D.P", "MOR.AL.PE", "MRL", "MS.C", "MSZ.P", "MW", "OCZ.J", "OCZ.O", "OCZ.W", "OGN.S", "OKŁ.B", "OL", "OL.S", "OL.Z", "OLW.B", "OLW.S", "OLW.W", "ORZ.C", "ORZ.S", "ORZ.SE", "ORZ.W", "OS", "OST.K", "OSZ.G", "OSZ.O", "OSZ.P", "OSZ.S", "PAR.T", "PCK.K", "PCY.BO.BL", "PER.P", "PGC.J", "PGC.O", "PGC.P", "PGW", "PHI.CA.AU", "PHI.LE.ER", "PHI.PO.NO", "PHI.VI.VI", "PHY.OP.LU", "PIC.AB.AG", "PIC.AB.AR", "PIC.AB.AU", "PIC.AB.BA", "PIC.AB.BI", "PIC.AB.CA", "PIC.AB.CI", "PIC.AB.CL", "PIC.AB.CM", "PIC.AB.CO", "PIC.AB.CU", "PIC.AB.NI", "PIC.AB.PA", "PIC.AB.PE", "PIC.AB.PR", "PIC.AB.TU", "PIC.AB.VI", "PIN.RH.R", "PK", "PK.L", "PLA.K", "PLE.MA.HE", "POP.AL.BO", "POP.CA.MA", "POP.CA.RO", "POP.CA.SE", "POP.NI.IT", "POP.SI.FA", "PRS.J", "PRU.CE.DI", "PRU.CE.N", "PRU.CE.PI", "PRU.CE.RH", "PRU.CE.SP", "PRU.CE.UM", "PRU.GL.AL", "PRU.IN.IT", "PRU.IN.SY", "PRU.LA.SC", "PRU.LA.ZA", "PRU.SE.A", "PRU.SE.KA", "PRU.SE.KR", "PRU.SE.KS", "PRU.SE.S", "PRZ.A", "PRZ.AM", "PRZ.C", "PRZ.CW", "PRZ.K", "PRZ.K.KE", "PRZ.S", "PRZ.Z", "PSE.DO.AR", "PSE.DO.FA", "PSE.DO.GL", "PYR.CO.LA", "QUE.PE.ME", "QUE.RO.CO", "QUE.RO.FA", "QUE.RO.PC", "QUE.RO.PE", "RHO.CA.AL", "RHO.CA.CA", "RHO.CA.GR", "RHO.CA.N", "RHU.TY.DI", "RIB.PE.CA", "RIB.RU.PU", "RNK.B", "RNK.K", "RNK.S", "ROB.AM.DE", "ROB.HI.MA", "ROB.L", "ROB.N", "ROB.NE.LU", "ROB.P", "ROB.PS.BE", "ROB.PS.RO", "ROB.PS.UM", "ROB.S", "ROK", "ROS.OM.PT", "RÓŻ.AL", "RÓŻ.C", "RÓŻ.CZ", "RÓŻ.D", "RÓŻ.EL", "RÓŻ.F", "RÓŻ.FL", "RÓŻ.FM", "RÓŻ.G", "RÓŻ.J", "RÓŻ.K", "RÓŻ.R", "RÓŻ.RO", "RÓŻ.S", "RÓŻ.SI", "RÓŻ.W", "RÓŻ.Z", "RUN.J", "SAL.AL.CH", "SAL.AL.SE", "SAL.AL.TR", "SAL.AL.VI", "SAL.EL.AN", "SAL.FR.BU", "SAL.LA", "SAL.MA.TO", "SAL.PU.GR", "SAM.NI.AU", "SAM.NI.LA", "SAM.RA.PA", "SAM.RA.PL", "SCH", "SCH.A", "SCH.C", "SCH.CH", "SCH.CR", "SCH.K", "SCH.L", "SCH.M", "SCH.S", "SCH.SK", "SCH.T", "SCH.W", "SK.K", "SŁN.S", "SO", "SO.B", "SO.BL", "SO.C", "SO.H", "SO.J", "SO.K", "SO.L", "SO.O", "SO.S", "SO.W", "SO.WE", "SO.Ż", "SOF.J", "SOR.AU.ED", "SOR.AU.JA", "SOR.AU.PE", "SOR.J", "SPI.BU.AW", "SPI.BU.CR", "SPI.BU.FR", "SPI.BU.PR", "SPI.CH.UL", "STE.P", "STE.T", "STR.Z", "SUM.O", "SYR.AM.JA", "SZD.B", "SZD.C", "SZD.G", "SZD.J", "SZD.P", "SZD.R", "SZF.S", "SZK", "SZK.W", "ŚL", "ŚL.A", "ŚL.L", "ŚL.T", "ŚL.W", "ŚNG.B", "ŚNG.C", "ŚNG.K", "ŚW", "ŚW.A", "ŚW.B", "ŚW.B.AG", "ŚW.B.C", "ŚW.BR", "ŚW.C", "ŚW.CZ", "ŚW.D", "ŚW.E", "ŚW.H", "ŚW.J", "ŚW.K", "ŚW.KB", "ŚW.L", "ŚW.S", "ŚW.S.A.", "ŚW.SE", "ŚW.SI", "ŚW.SR", "ŚW.SY", "ŚWŚ.J", "ŚWŚ.K", "TAM.C", "TAM.D", "TAM.F", "TAM.O", "TAM.P", "TAW.B", "TAW.BI", "TAW.CI.G", "TAW.D", "TAW.DE", "TAW.DG", "TAW.H", "TAW.J", "TAW.J.G", "TAW.J.L", "TAW.M", "TAW.O", "TAW.Ś", "TAW.T", "TAW.W", "TAW.WB", "TIL.AM.AM", "TIL.AM.FA", "TIL.AM.MA", "TIL.PL.LA", "TIL.PL.PA", "TIL.PL.RU", "TIL.PL.VI", "TOR.K", "TOR.O", "TP", "TP.B", "TP.C", "TP.CH", "TP.K", "TP.KO", "TP.M", "TP.NO", "TP.P", "TP.S", "TRZ", "TRZ.B", "TRZ.F", "TRZ.N", "TRZ.S", "TS.C", "TS.K", "TS.K.N", "TS.KA", "TS.R", "TS.S", "TS.Z", "TUL.A", "TWŁ.K", "ULM.CA.DA", "ULM.CA.SU", "ULM.CA.UM", "ULM.CA.VR", "ULM.GL.CA", "ULM.GL.EX", "ULM.GL.PE", "ULM.PU.AR", "VIB.OP.RO", "WAJ.C", "WB", "WB.K", "WB.L", "WB.M", "WB.NO", "WB.O", "WB.P", "WB.PZ", "WB.RO", "WB.S", "WB.SL", "WB.SZ.H", "WB.TR", "WB.W", "WB.WI", "WB.Z", "WCK.H", "WCK.P", "WCK.PR", "WCK.T", "WEI.FL.AL", "WEI.FL.PU", "WEI.FL.VA", "WEI.FL.VE", "WIK", "WIK.N", "WIN.P", "WIN.T", "WIN.Z", "WIS.G", "WIS.P", "WIS.W", "WIŚ", "WIŚ.K", "WSN.P", "WŚL.A", "WŚL.J", "WŚL.P", "WZ", "WZ.NO", "WZ.P", "WZ.S", "WZ.SY", "WZW.P", "WZW.Z", "ZŁK", "ZŁK.A", "ZŁK.W", "ZŁT.J", "ŻAR.M", "ŻWC.J", "ŻYL.L", "ŻYL.R", "ŻYL.S", "ŻYL.W", "ŻYW.J", "ŻYW.K", "ŻYW.O", "ŻYW.W", "ŻYW.W.AN", "ŻYW.Z", "ŻYW.Z.D", "ŻYW.Z.RH", "ŻYW.Z.SM", "ŻYW.Z.SU" };
        /// <summary>
        /// The code list, display label and element name are fixed here, so a caller only chooses
        /// whether the dictionary is nullable.
        /// </summary>
        public SpeciesDic(bool isNullable) : base(_listOfAcceptedCodes, "Gatunek drzewa", "speciesCd", isNullable)
        { }

        /// <summary>
        /// Chains to the boolean constructor with false, which gives a non-nullable species
        /// dictionary. SpeciesSpecarea also passes false explicitly.
        /// </summary>
        public SpeciesDic() : this(false)
        { }

    }
}

namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Dictionaries
{
    /// <summary>
    /// Słownik Cechy Drzewostanu.
    /// </summary>
    /// <remarks>
    /// Definicja słownika w oparciu o specyfikację.
    /// </remarks>
    public class ForestPecDic : DictionaryBase
    {
        /// <summary>
        /// Multi-word codes keep a single space inside them, for example "DRZ NAT". A value such as
        /// "DRZ_NAT", or one with a doubled space, is not a member of this array.
        /// </summary>
        private static string[] _listOfAcceptedCodes = new string[]{
  "DRZ NAT",
  "DRZ SZT",
  "DRZEW DOŚ",
  "DRZEW MAT",
  "DRZEW OBC",
  "DRZEW ZA",
  "MŁO ZŁOŻ",
  "NAS GOSP",
  "NAS WYŁ",
  "ODROŚL",
  "OSTOJA",
  "OTUL OWP",
  "OTUL PN",
  "OTUL REZ",
  "OTUL SZK",
  "OTUL WDN",
  "POROL",
  "PRZEDPLON",
  "PUN",
  "REZ PRO",
  "UPR POCH",
  "UPR ZA",
  "UPR ZŁOŻ",
  "UT DM",
  "UT PN",
  "UT PUN",
  "UT WDN",
  "WYŻYW",
  "ZREK",
 };
        /// <summary>
        /// The element name passed here is "forestPecDic", the same as the class name. The other
        /// dictionaries in this file pass a separate name such as "speciesCd".
        /// </summary>
        public ForestPecDic(bool isNullable) : base(_listOfAcceptedCodes, "Cecha drzewostanu", "forestPecDic", isNullable)
        { }
        /// <summary>
        /// Chains with false, the same default used by the other dictionaries in this file.
        /// </summary>
        public ForestPecDic() : this(false) { }
    }
}

namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Dictionaries
{
#pragma warning disable 3001
    /// <summary>
    /// Unlike the other dictionaries in this file, this one carries serialization attributes with
    /// its own root element name.
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "OwnershipDic")]
    public class OwnershipDic : DictionaryBase
    {
        private static string[] _listOfAcceptedCodes;
#pragma warning restore 3001
        /// <summary>
        /// The static array is passed to the base constructor as it stands when this runs, because
        /// no assignment to it appears in the class.
        /// </summary>
        public OwnershipDic(bool isNullable) : base(_listOfAcceptedCodes, "Słownik własności", "ownershipCd", isNullable)
        {
            // Runs after the base constructor has finished, so the inherited _validate flag ends
            // up false whatever DictionaryBase set it to.
            _validate = false;
        }
        public OwnershipDic() : this(false)
        { }

        static OwnershipDic()
        { }
    }
}

namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet
{
    /// <summary>
    /// Serializes as a "damage" element. Except for damageDate, each child element is stored in a
    /// wrapper object created in the constructor.
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "damage")]
    public class Damage : IDisposable
    {
        /// <summary>
        /// Created in the constructor and never replaced, so the PestDic property setter writes
        /// into this one instance.
        /// </summary>
        private PestDic _pestDic;
        private XmlString _damageDesc;
        /// <summary>
        /// A plain DateTime struct rather than a wrapper. It is not set in the constructor, so it
        /// stays at DateTime.MinValue until DamageDate is assigned.
        /// </summary>
        private DateTime _damageDate;
        private XmlInt _damagePerc;
        private XmlDouble _damageArea;
        private XmlInt _pestRankOrder;

        /// <summary>
        /// Type = typeof(String) makes XmlSerializer treat this object-typed property as a string
        /// element. Reading and writing go through the dictionary's Value.
        /// </summary>
        [XmlElement(ElementName = "pestCd", Type = typeof(String))]
        public object PestDic
        {
            // Passes straight through to the wrapper, so the value is whatever PestDic stores or
            // converts. This class does no checking of its own.
            get { return _pestDic.Value; }
            set { _pestDic.Value = value; }
        }

        [XmlElement(ElementName = "damageDesc", Type = typeof(String))]
        public object DamageDesc
        {
            get { return _damageDesc.Value; }
            set { _damageDesc.Value = value; }
        }

        [XmlElement(ElementName = "damageDate")]
        public DateTime DamageDate
        {
            // Returns only the date part, so a value stored with a time of 14:30 reads back with a
            // time of 00:00:00 on the same day. The time is kept in the field, but the getter
            // never shows it.
            get { return _damageDate.Date; }
            // Stores the full value, time of day included. Only the getter trims it.
            set { _damageDate = value; }
        }

        [XmlElement(ElementName = "damagePerc", Type = typeof(String))]
        public object DamagePerc
        {
            // Goes through the XmlInt wrapper. Whatever conversion or checking XmlInt does decides
            // what a string from XML turns into.
            get { return _damagePerc.Value; }
            set { _damagePerc.Value = value; }
        }

        [XmlElement(ElementName = "damageArea", Type = typeof(String))]
        public object DamageArea
        {
            get { return _damageArea.Value; }
            set { _damageArea.Value = value; }
        }

        [XmlElement(ElementName = "pestRankOrder", Type = typeof(String))]
        public object PestRankOrder
        {
            get { return _pestRankOrder.Value; }
            set { _pestRankOrder.Value = value; }
        }

        /// <summary>
        /// Sets the boolean flag for each wrapper. pestCd, damageDesc and pestRankOrder get false,
        /// while damagePerc and damageArea get true.
        /// </summary>
        public Damage()
        {
            _pestDic = new PestDic(false);
            _damageDesc = new XmlString(false);
            _damagePerc = new XmlInt(true);
            _damageArea = new XmlDouble(true);
            _pestRankOrder = new XmlInt(false);
        }

        /// <summary>
        /// Disposes only the PestDic. The XmlString, XmlInt and XmlDouble wrappers are left as they
        /// are, and none of the fields are set to null.
        /// </summary>
        public void Dispose()
        {
            // Utils.ObjectEqualNull is used as the null test before calling Dispose.
            if (!Utils.ObjectEqualNull(_pestDic))
            {
                _pestDic.Dispose();
            }
        }
    }
}

namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet
{
    /// <summary>
    /// Węzeł określający zjawiska ARODowe.
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "arodPhenomena")]
    public class ArodPhenomena : IDisposable
    {
        /// <summary>
        /// Filled by XmlSerializer during deserialization, or by callers through ListOfPhenomena.
        /// It is null after Dispose.
        /// </summary>
        private List<Phenomena> _listOfPhenomena;

        /// <summary>
        /// XmlElement on a List, with no XmlArray, writes each item as a sibling "phenomena"
        /// element directly under "arodPhenomena", without a wrapping element.
        /// </summary>
        [XmlElement(ElementName = "phenomena")]
        public List<Phenomena> ListOfPhenomena
        {
            get { return _listOfPhenomena; }
            // Replaces the whole list. A list assigned here is the one Dispose later walks and
            // clears.
            set { _listOfPhenomena = value; }
        }

        public ArodPhenomena()
        {
            // Starts as an empty list, so an instance that has not been disposed never returns
            // null from ListOfPhenomena unless a caller assigns null.
            _listOfPhenomena = new List<Phenomena>();
        }

        /// <summary>
        /// Disposes each item in order, then empties the list and sets it to null. A second call
        /// finds null and does nothing.
        /// </summary>
        public void Dispose()
        {
            if (_listOfPhenomena != null)
            {
                for (int i = 0; i < _listOfPhenomena.Count; i++)
                {
                    _listOfPhenomena[i].Dispose();
                }
                // Clears the list before setting the field to null, which empties any list
                // instance a caller obtained earlier through the property.
                _listOfPhenomena.Clear();
                _listOfPhenomena = null;
            }
        }
    }
}

namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet
{
    /// <summary>
    /// Węzeł określający kategorie ochronności ARODu.
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "arodCategory")]
    public class ArodCategory : IDisposable
    {
        /// <summary>
        /// Each entry is a ProtectCategoryDic and serializes as its own "categoryCd" element.
        /// </summary>
        private List<ProtectCategoryDic> _listOfProtectCategory;

        /// <summary>
        /// Items appear as repeated "categoryCd" children of "arodCategory", with no wrapping array
        /// element.
        /// </summary>
        [XmlElement(ElementName = "categoryCd")]
        public List<ProtectCategoryDic> ListOfProtectCategory
        {
            get { return _listOfProtectCategory; }
            set { _listOfProtectCategory = value; }
        }

        public ArodCategory()
        {
            // Starts empty, so a category node with no entries serializes with no "categoryCd"
            // children.
            _listOfProtectCategory = new List<ProtectCategoryDic>();
        }

        /// <summary>
        /// Same pattern as ArodPhenomena: dispose each entry, clear the list, set it to null. After
        /// this, ListOfProtectCategory returns null.
        /// </summary>
        public void Dispose()
        {
            if (_listOfProtectCategory != null)
            {
                for (int i = 0; i < _listOfProtectCategory.Count; i++)
                {
                    _listOfProtectCategory[i].Dispose();
                }
                _listOfProtectCategory.Clear();
                _listOfProtectCategory = null;
            }
        }
    }
}
namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet
{
    /// <summary>
    /// One species entry inside a "specArea". SpecArea holds these in its ListOfSpeciesSpecarea.
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "speciesSpecarea")]
    public class SpeciesSpecarea : IDisposable
    {
        /// <summary>
        /// The null initializer is replaced by the constructor before any property can be used.
        /// </summary>
        private SpeciesDic _speciesDic = null;
        private XmlInt _speciesAge;

        [XmlElement(ElementName = "speciesCd", Type = typeof(String))]
        public object SpeciesDic
        {
            // Delegates to the SpeciesDic created in the constructor, so the accepted species
            // codes in this file apply through that dictionary.
            get { return _speciesDic.Value; }
            set { _speciesDic.Value = value; }
        }

        [XmlElement(ElementName = "speciesAge", Type = typeof(String))]
        public object SpeciesAge
        {
            get { return _speciesAge.Value; }
            set { _speciesAge.Value = value; }
        }

        /// <summary>
        /// Both wrappers are created with false.
        /// </summary>
        public SpeciesSpecarea()
        {
            _speciesDic = new SpeciesDic(false);
            _speciesAge = new XmlInt(false);
        }

        /// <summary>
        /// Disposes the species dictionary only. The XmlInt for age is left as it is.
        /// </summary>
        public void Dispose()
        {
            if (!Utils.ObjectEqualNull(_speciesDic))
            {
                _speciesDic.Dispose();
            }
        }
    }
}
namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet
{
    /// <summary>
    /// A "specArea" element holds scalar codes and values, a list of SpeciesSpecarea entries and a
    /// geometry child.
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "specArea")]
    public class SpecArea : IDisposable
    {
        private SpecialAreaDic _specialAreaDic = null;
        private LocationDic _locationDic = null;
        private XmlDouble _specialArea;
        private XmlInt _specialAreaYear;
        private XmlInt _specialAreaNum;
        private List<SpeciesSpecarea> _listOfSpeciesSpecarea;
        /// <summary>
        /// Written as Geometry.Geometry to name the class in the ForestDataSet.Geometry namespace.
        /// </summary>
        private Geometry.Geometry _geometry;

        [XmlElement(ElementName = "specialAreaCd", Type = typeof(String))]
        public object SpecialAreaDic
        {
            // Like the other object properties here, this reads and writes the Value of a wrapper
            // fixed at construction.
            get { return _specialAreaDic.Value; }
            set { _specialAreaDic.Value = value; }
        }

        [XmlElement(ElementName = "locationCd", Type = typeof(String))]
        public object LocationDic
        {
            get { return _locationDic.Value; }
            set { _locationDic.Value = value; }
        }

        [XmlElement(ElementName = "specialArea", Type = typeof(String))]
        public object SpecialArea
        {
            get { return _specialArea.Value; }
            set { _specialArea.Value = value; }
        }

        [XmlElement(ElementName = "specialAreaYear", Type = typeof(String))]
        public object SpecialAreaYear
        {
            get { return _specialAreaYear.Value; }
            set { _specialAreaYear.Value = value; }
        }

        [XmlElement(ElementName = "specialAreaNum", Type = typeof(String))]
        public object SpecialAreaNum
        {
            get { return _specialAreaNum.Value; }
            set { _specialAreaNum.Value = value; }
        }

        /// <summary>
        /// Each SpeciesSpecarea serializes as a repeated "speciesSpecarea" element directly under
        /// "specArea".
        /// </summary>
        [XmlElement(ElementName = "speciesSpecarea")]
        public List<SpeciesSpecarea> ListOfSpeciesSpecarea
        {
            get { return _listOfSpeciesSpecarea; }
            set { _listOfSpeciesSpecarea = value; }
        }


        /// <summary>
        /// Serialized as a "Geometry" child element. The setter can replace the instance, and
        /// Dispose then acts on whichever instance is current.
        /// </summary>
        [XmlElement(ElementName = "Geometry")]
        public Geometry.Geometry Geometry
        {
            get { return _geometry; }
            set { _geometry = value; }
        }

        /// <summary>
        /// Only specialAreaCd gets false. The location code and the three numeric wrappers get
        /// true.
        /// </summary>
        public SpecArea()
        {
            _specialAreaDic = new SpecialAreaDic(false);
            _locationDic = new LocationDic(true);
            _specialArea = new XmlDouble(true);
            _specialAreaYear = new XmlInt(true);
            _specialAreaNum = new XmlInt(true);
            // The species list starts empty, and the geometry starts as a new instance rather than
            // null.
            _listOfSpeciesSpecarea = new List<SpeciesSpecarea>();
            _geometry = new Geometry.Geometry();
        }

        /// <summary>
        /// Disposes the two dictionaries, then every species entry, then clears the species list
        /// and sets it to null, then disposes the geometry.
        /// </summary>
        public void Dispose()
        {
            if (!Utils.ObjectEqualNull(_specialAreaDic))
            {
                _specialAreaDic.Dispose();
            }
            if (!Utils.ObjectEqualNull(_locationDic))
            {
                _locationDic.Dispose();
            }
            // The null check lets a second Dispose call skip the list once it has been set to
            // null.
            if (_listOfSpeciesSpecarea != null)
            {
                for (int i = 0; i < _listOfSpeciesSpecarea.Count; i++)
                {
                    _listOfSpeciesSpecarea[i].Dispose();
                }
                _listOfSpeciesSpecarea.Clear();
                _listOfSpeciesSpecarea = null;
            }
            // The geometry is disposed but not set to null, so the Geometry property still returns
            // that instance afterward.
            if (!Utils.ObjectEqualNull(_geometry))
            {
                _geometry.Dispose();
            }
        }
    }
}
namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Geometry
{
    /// <summary>
    /// Root element "polygonMember" in the GML namespace. It wraps a single GmlPolygon.
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "polygonMember", Namespace = "http://www.opengis.net/gml")]
    public class GmlPolygonMember : IDisposable
    {
        private GmlPolygon _gmlPolygon;

        /// <summary>
        /// Form = XmlSchemaForm.Qualified writes the "Polygon" element with a namespace qualifier
        /// instead of leaving it unqualified.
        /// </summary>
        [XmlElement(ElementName = "Polygon", Form = XmlSchemaForm.Qualified)]
        public GmlPolygon GmlPolygon
        {
            get { return _gmlPolygon; }
            set { _gmlPolygon = value; }
        }
        /// <summary>
        /// Creates an empty polygon right away, so the property is not null before Dispose.
        /// </summary>
        public GmlPolygonMember()
        {
            _gmlPolygon = new GmlPolygon();
        }
        /// <summary>
        /// Disposes the polygon and sets the field to null. Repeated calls do nothing, and
        /// GmlPolygon returns null afterward.
        /// </summary>
        public void Dispose()
        {
            if (_gmlPolygon != null)
            {
                _gmlPolygon.Dispose();
                _gmlPolygon = null;
            }
        }
    }
}
namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Dictionaries
{
    /// <summary>
    /// A fixed-list dictionary built the same way as SpeciesDic, with no serialization attributes.
    /// </summary>
    public class OwnershipCategoryDic : DictionaryBase
    {
        /// <summary>
        /// Codes are two-character strings with a leading zero. "1" or "10" are not in this array,
        /// only "01" through "09".
        /// </summary>
        private static string[] _listOfAcceptedCodes = new string[] { "01", "02", "03", "04", "05", "06", "07", "08", "09" };
        /// <summary>
        /// Passes "ownershipCategory" as the element name and "Kategoria własności" as the label.
        /// </summary>
        public OwnershipCategoryDic(bool isNullable) : base(_listOfAcceptedCodes, "Kategoria własności", "ownershipCategory", isNullable)
        {
        }
        /// <summary>
        /// Chains with false, giving a non-nullable dictionary by default.
        /// </summary>
        public OwnershipCategoryDic() : this(false)
        { }
    }
}
