/*
 * Describes F_SAMPLE_RECORD for export. The nested fields class trims nine required columns to
 * those the caller lists. The query picks the records of one sample number in one forest district
 * number and orders them by record number. ARODES_INT_NUM is among the columns but plays no part
 * in the filter.
 */
using System.Collections.Generic;
using System.Linq;

namespace PL.ZALREVAN.BDL.SwdlExport.DataUtils
{
    public class FRandomSampleRecordInfo : TableInfoBase
    {
        public const string TABLE_NAME = "F_SAMPLE_RECORD";
        
        public FRandomSampleRecordFieldsInfo FieldNames
        {
            get { return _fields as FRandomSampleRecordFieldsInfo; }
        }

        public FRandomSampleRecordInfo(List<string> fields)
            : base(TABLE_NAME, new FRandomSampleRecordFieldsInfo(fields))
        {
        }
        
        /// <summary>
        /// Placeholders {2} and {4} appear in both WHERE and ORDER BY. For sample 7 and district 3,
        /// this yields SELECT &lt;kept columns&gt; FROM F_SAMPLE_RECORD WHERE SAMPLE_NR = 7 AND
        /// FOREST_DISTRICT_NR = 3 ORDER BY SAMPLE_NR, FOREST_DISTRICT_NR, SAMPLE_RECORD_NR ASC.
        /// Both keys are fixed by the WHERE clause, so the order is set by SAMPLE_RECORD_NR.
        /// </summary>
        public string GetSwdlSelectString(int sampleNr, int fDistrictNr)
        {
            const string SWDL_SELECT_STRING = "SELECT {0} FROM {1} WHERE {2} = {3} AND {4} = {5} ORDER BY {2}, {4}, {6} ASC";
            string strCmd = string.Format(SWDL_SELECT_STRING, string.Join(",", _fields.ToArray()),
                _tableName, FieldNames.SampleNr, sampleNr,
                FieldNames.ForestDistrictNr, fDistrictNr, FieldNames.SampleRecordNr);
            return strCmd;
        }

        public class FRandomSampleRecordFieldsInfo : TableFieldsInfoBase
        {
            /// <summary>
            /// SampleNr, ForestDistrictNr and SampleRecordNr read indexes 6, 7 and 8 and feed the
            /// query. Changing the array order changes the SQL produced.
            /// </summary>
            private static string[] LIST_OF_REQUIRED_FIELDS = 
            new string[] { "ARODES_INT_NUM"
                , "BREAST_HEIGHT"
                , "TREE_AGE"
                , "SPECIES_CD"
                , "STOREY_NR"
                , "TREE_HEIGHT"
                , "SAMPLE_NR"
                , "FOREST_DISTRICT_NR"
                , "SAMPLE_RECORD_NR" };

            public string ArodesIntNum
            {
                get { return LIST_OF_REQUIRED_FIELDS[0]; }
            }

            public string BreastHeight
            {
                get { return LIST_OF_REQUIRED_FIELDS[1]; }
            }

            public string TreeAge
            { 
                get { return LIST_OF_REQUIRED_FIELDS[2]; }
            }

            public string SpeciesCd
            {
                get { return LIST_OF_REQUIRED_FIELDS[3]; }
            }

            public string StoreyNr
            {
                get { return LIST_OF_REQUIRED_FIELDS[4]; }
            }

            public string TreeHeight
            {
                get { return LIST_OF_REQUIRED_FIELDS[5]; }
            }
            
            public string SampleNr
            {
                get { return LIST_OF_REQUIRED_FIELDS[6]; }
            }

            public string ForestDistrictNr
            {
                get { return LIST_OF_REQUIRED_FIELDS[7]; }
            }

            public string SampleRecordNr
            {
                get { return LIST_OF_REQUIRED_FIELDS[8]; }
            }

            /// <summary>
            /// A copy is passed because the base constructor prunes the list it receives and keeps
            /// it.
            /// </summary>
            public FRandomSampleRecordFieldsInfo(List<string> fields) 
                : base(fields, new List<string>(LIST_OF_REQUIRED_FIELDS))
            { }
        }
    }
}
