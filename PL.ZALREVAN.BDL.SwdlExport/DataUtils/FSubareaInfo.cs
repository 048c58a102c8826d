/*
 * Describes the F_SUBAREA table and builds one query that joins it to F_ARODES for a batch of
 * ARODES_INT_NUM values. The constructor passes a taksatorPU flag into the nested fields class,
 * which keeps it to decide whether the ARGUABLE column name is exposed; that class also records
 * ADRESS_FOREST as a constraint field. GetSwdlSelectString prefixes every configured column with
 * the table name and keeps only ids that parse as integers. It also adds F_ARODES.ADRESS_FOREST as
 * the first selected column.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
namespace PL.ZALREVAN.BDL.SwdlExport.DataUtils
{
    public class FSubareaInfo : TableInfoBase
    {        
        public const string TABLE_NAME = "F_SUBAREA";

        public FSubareaFieldsInfo FieldNames
        {
            get { return _fields as FSubareaFieldsInfo; }
        }

        public FSubareaInfo(List<string> fields, bool taksatorPU) : base(TABLE_NAME, new FSubareaFieldsInfo(fields, taksatorPU)){}

        public string GetSwdlSelectString(string[] subareaArodesIntNums)
        {
            string retStr = string.Empty;

            string[] fieldsArr = _fields.ToArray();

            for (int i = 0; i < fieldsArr.Length; i++)
            {
                // Both joined tables carry ARODES_INT_NUM, so an unqualified name could be
                // ambiguous; a column SUB_AREA becomes F_SUBAREA.SUB_AREA.
                fieldsArr[i] = string.Format("{0}.{1}", _tableName, fieldsArr[i]);
            }

            // Each id is trimmed, parsed as a long in the invariant culture and written back in
            // canonical form, while null or non-numeric entries are dropped; for {" 0012", null,
            // "abc", "7"} the list becomes 12,7.
            List<string> safeIntNums = new List<string>();
            foreach (string intNum in subareaArodesIntNums)
            {
                long parsed;
                if (intNum != null && long.TryParse(intNum.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out parsed))
                {
                    safeIntNums.Add(parsed.ToString(CultureInfo.InvariantCulture));
                }
            }

            // With columns {ARODES_INT_NUM, SUB_AREA} and ids 12,7 this gives SELECT
            // F_ARODES.ADRESS_FOREST, F_SUBAREA.ARODES_INT_NUM,F_SUBAREA.SUB_AREA FROM F_ARODES
            // INNER JOIN F_SUBAREA ON F_ARODES.ARODES_INT_NUM = F_SUBAREA.ARODES_INT_NUM WHERE
            // F_SUBAREA.ARODES_INT_NUM IN (12,7). The inner join leaves out subareas with no
            // matching F_ARODES row.
            retStr = String.Format("SELECT F_ARODES.ADRESS_FOREST, {0} FROM F_ARODES INNER JOIN {1} ON F_ARODES.ARODES_INT_NUM = {1}.ARODES_INT_NUM WHERE {1}.ARODES_INT_NUM IN ({2})", String.Join(",", fieldsArr), _tableName, String.Join(",", safeIntNums.ToArray()));

            return retStr;
        }
        
        public class FSubareaFieldsInfo : TableFieldsInfoBase
        {
            
            /// <summary>
            /// Set once in the constructor and read only by the Arguable getter.
            /// </summary>
            private bool taksatorPU;

            private static string[] LIST_OF_REQUIRED_FIELDS = { "ARODES_INT_NUM", "ACCORD_CD", "ALTITUDE_MAX", "ALTITUDE_MIN", "AREA_TYPE_CD", 
                                                                "CAUSE_CD", "CONTROL_UNIT_CD", "DAMAGE_DEGREE", "DEGRADATION_CD", "EXPOSURE_CD", 
                                                                "FOREST_FUNC_CD", "MOISTURY_CD", "PHASE_CD", "PLANT_COMM_CD", 
                                                                "POSITION_CD", "RECONSTR_CD", "RECONSTR_PERIOD", "RELIEF_CD", "ROTATION_AGE", 
                                                                "SILVICULTURE_CD", "SITE_TYPE_CD", "SLOPE_CD", "SOIL_PEC_CD", "STAND_STRUCT_CD", 
                                                                "SUB_AREA", "SUBAREA_INFO", "SOIL_SUBTYPE_CD", "VEG_COVER_CD", "ARGUABLE" };

            /// <summary>
            /// The constructor stores this in _contFields; its single column is the one the query
            /// takes from F_ARODES rather than F_SUBAREA.
            /// </summary>
            private static string[] LIST_OF_CONSTRAINT_FIELDS = { "ADRESS_FOREST" };  

            public string ArodesIntNum { get { return LIST_OF_REQUIRED_FIELDS[0]; } }
            public string AccordCd { get { return LIST_OF_REQUIRED_FIELDS[1]; } }
            public string AltitudeMax { get { return LIST_OF_REQUIRED_FIELDS[2]; } }
            public string AltitudeMin { get { return LIST_OF_REQUIRED_FIELDS[3]; } }
            public string AreaTypeCd { get { return LIST_OF_REQUIRED_FIELDS[4]; } }
            public string CauseCd { get { return LIST_OF_REQUIRED_FIELDS[5]; } }
            public string ControlUnitCd { get { return LIST_OF_REQUIRED_FIELDS[6]; } }
            public string DamageDegree { get { return LIST_OF_REQUIRED_FIELDS[7]; } }
            public string DegradationCd { get { return LIST_OF_REQUIRED_FIELDS[8]; } }
            public string ExposureCd { get { return LIST_OF_REQUIRED_FIELDS[9]; } }
            public string ForestFuncCd { get { return LIST_OF_REQUIRED_FIELDS[10]; } }
            public string MoisturyCd { get { return LIST_OF_REQUIRED_FIELDS[11]; } }
            public string PhaseCd { get { return LIST_OF_REQUIRED_FIELDS[12]; } }
            public string PlantCommCd { get { return LIST_OF_REQUIRED_FIELDS[13]; } }
            public string PositionCd { get { return LIST_OF_REQUIRED_FIELDS[14]; } }
            public string ReconstrCd { get { return LIST_OF_REQUIRED_FIELDS[15]; } }
            public string ReconstrPeriod { get { return LIST_OF_REQUIRED_FIELDS[16]; } }
            public string ReliefCd { get { return LIST_OF_REQUIRED_FIELDS[17]; } }
            public string RotationAge { get { return LIST_OF_REQUIRED_FIELDS[18]; } }
            public string SilvicultureCd { get { return LIST_OF_REQUIRED_FIELDS[19]; } }
            public string SiteTypeCd { get { return LIST_OF_REQUIRED_FIELDS[20]; } }
            public string SlopeCd { get { return LIST_OF_REQUIRED_FIELDS[21]; } }
            public string SoilPecCd { get { return LIST_OF_REQUIRED_FIELDS[22]; } }
            public string StandStructCd { get { return LIST_OF_REQUIRED_FIELDS[23]; } }
            public string SubArea { get { return LIST_OF_REQUIRED_FIELDS[24]; } }
            public string SubareaInfo { get { return LIST_OF_REQUIRED_FIELDS[25]; } }
            public string SoilSubtypeCd { get { return LIST_OF_REQUIRED_FIELDS[26]; } }
            public string VegCoverCd { get { return LIST_OF_REQUIRED_FIELDS[27]; } }
            /// <summary>
            /// Returns null when taksatorPU is true, even though ARGUABLE stays in the required
            /// list passed to the base, so callers must handle a null name.
            /// </summary>
            public string Arguable 
            { 
                get 
                { 
                    if(!taksatorPU)
                    {
                        return LIST_OF_REQUIRED_FIELDS[28];
                    }
                    return null;
                } 
            }

            public FSubareaFieldsInfo(List<string> fields, bool taksatorPU) : base(fields, new List<string>(LIST_OF_REQUIRED_FIELDS))
            {
                this.taksatorPU = taksatorPU;
                // This runs after the base constructor has finished, so the base constructor
                // cannot see this list.
                _contFields = new List<string>(LIST_OF_CONSTRAINT_FIELDS);
            }
            
        }
        
    }    
}
