/*
 * Supplies DictionaryBase with the plant community codes, a label and the plantCommCd element
 * name, and the caller chooses whether the value is nullable.
 */
using PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Dictionaries;

namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Dictionaries
{
    public class PlantCommDic : DictionaryBase
    {
        /// <summary>
        /// The array is static, so every instance hands the same array to the base class. Entries
        /// are kept exactly as written, with embedded spaces, hyphens, inner dots and trailing
        /// periods, so editing one entry changes the exact text that is passed on.
        /// </summary>
        private static string[] _listOfAcceptedCodes = new string[] {@"Ab.pl.cr",
@"Ab.pl.tp",
@"Ab-Pc.mt",
@"Ac-Tl",
@"Al.in",
@"As-Fr",
@"Bt.pb",
@"Bt-Qc.ms",
@"Cc-Al",
@"Cd-Pi",
@"Cg.ar-Qc",
@"Cg.vi-Pi",
@"Cr.rt-Fr",
@"Cr.rt-Fr.ch",
@"Cr.rt-Fr.e.m",
@"Cr-Fg. Tx-Fg",
@"Ct-Al",
@"Dt.ep. gl-Fg",
@"Dt.ep-Fg.a",
@"Dt.gl-Fg.l.a",
@"Ep.ng-Pi.c.p",
@"Ep.ng-Pi.tp",
@"Ep-Pi.er.te",
@"Fa-Qc.ms",
@"Fa-Qc.tp",
@"Fr-Ul.ch",
@"Fr-Ul.tp",
@"Ga-Cp.c.Po.l",
@"Ga-Cp.cd",
@"Ga-Cp.s.u.St",
@"Ga-Cp.tp",
@"Ga-Cp.tp.w.ż",
@"Ga-Pc.cp",
@"Kser.leś-zrś",
@"Lb-Pi",
@"Ld-Sp",
@"Ln-At",
@"Lz.nm-Fg.dt",
@"Lz.nm-Qc",
@"Lz.ps-Fg.dt",
@"Lz.ps-Fg.tp",
@"Lz-nm-Fg.tp",
@"Mc-Fg.cr",
@"Mc-Fg.dp",
@"Mc-Fg.tp",
@"Mn-Pi",
@"Pc-Pi.pt",
@"Pc-Pi.tp",
@"Pg-Pc.f.hc",
@"Pg-Pc.hc",
@"Pg-Pc.hc.sh",
@"Ph-At",
@"Pl.al-Qu",
@"Ps-Pc",
@"Qu.rb-Pi",
@"Qu.rb-Pi.cr",
@"Qu.rb-Pi.tp",
@"Qu.rb-Pt.ms",
@"Qu-Pc.dt",
@"Qu-Pc.tp",
@"Qu-Pi.ms",
@"Rb.ng-Al",
@"Rb.ng-Al.ch.",
@"Rb.ng-Al.tp",
@"Sc-Pp",
@"Sh.gn-Pc",
@"Sh.sr-Al",
@"Sr-At.cp",
@"St-Cp.dp",
@"St-Cp.fr.st",
@"St-Cp.s.u.tp",
@"St-Cp.tp",
@"Su-Pi.pm",
@"Su-Pi.tp",
@"Tl-Cp.as.st.",
@"Tl-Cp.cd",
@"Tl-Cp.cg",
@"Tl-Cp.lz",
@"Tl-Cp.tp",
@"Tl-Cp.tp.u",
@"Tl-Cp.tp.w.u",
@"Tl-Cp.tp.w.ż",
@"Tl-Cp.u.st",
@"Vc.ug-Pi",
@"Vc.ug-Pi.ms",
@"Vc.ug-Pi.tp",
@"Zar.kos."
};

        public PlantCommDic(bool isNullable) : base(_listOfAcceptedCodes, "Zbiorowisko roślinne", "plantCommCd", isNullable)
        {
        }

        /// <summary>
        /// Chains to this(false), so a default-constructed dictionary is not nullable.
        /// </summary>
        public PlantCommDic() : this(false)
        {
        }
    }
}
