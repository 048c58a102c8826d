/*
 * Saves parsed parcel participation and community records to a database, one row per object,
 * through `IDBMBaseManager`. Each class gets its values and the manager in its constructor and
 * keeps them unchanged. `SaveToDB` converts each value with `NumericToSql` or `StringToSql` and
 * fills a `GMLParserSqls` template with `String.Format`. It then runs the result on the manager's
 * connection. `Community` alone queries first and inserts only when no matching row is found.
 */
using System;
using System.Data;

using TalvaVo.DBManager;

namespace LorleVik.GMLParser
{
    /// <summary>
    /// A participation record with three extra codes and a percentage. It is saved through its own
    /// insert template, not the one `ParcelParticipation` uses.
    /// </summary>
    public class ParcelParticipationSubOwner
    {
        private int addrNr;
        private int parcelIntNum;
        private double partNumerator;
        private double partDenominator;
        /// <summary>
        /// Nullable, and passed to `NumericToSql` as `int?`, so how a missing value is written is
        /// decided by that conversion.
        /// </summary>
        private int? secondAddrNr;
        private string cwd;
        private string statusOwnerCd;
        private string subOwnerCd;
        /// <summary>
        /// Kept apart from the numerator and denominator. Nothing here derives one from the other,
        /// so 1 and 4 are not turned into 25.
        /// </summary>
        private double partPercent;

        /// <summary>
        /// Supplies both the value conversions and the connection the insert runs on.
        /// </summary>
        private IDBMBaseManager baseManager;

        public ParcelParticipationSubOwner(IDBMBaseManager baseManager,
            int addrNr,
            int parcelIntNum,
            double partNumerator,
            double partDenominator,
            int? secondAddrNr,
            string cwd,
            string statusOwnerCd,
            string subOwnerCd,
            double partPercent
            )
        {
            this.baseManager = baseManager;
            this.addrNr = addrNr;
            this.parcelIntNum = parcelIntNum;
            this.partNumerator = partNumerator;
            this.partDenominator = partDenominator;
            this.secondAddrNr = secondAddrNr;
            this.cwd = cwd;
            this.statusOwnerCd = statusOwnerCd;
            this.subOwnerCd = subOwnerCd;
            this.partPercent = partPercent;
        }

        /// <summary>
        /// Each call runs one insert and checks for no existing row first, so calling it twice
        /// sends two inserts.
        /// </summary>
        public void SaveToDB()
        {
            string sqlInsertParcelParticipation = GMLParserSqls.INSERT_INTO_V_PARCEL_PARTICIPATION_SUB_OWNER;
            // Arguments fill format items by position: `{0}` gets `addrNr` and `{8}` gets
            // `partPercent`. The template's indexes must follow this order.
            string sqlInsert = String.Format(sqlInsertParcelParticipation,
                    baseManager.NumericToSql(addrNr),
                    baseManager.NumericToSql(parcelIntNum),
                    baseManager.NumericToSql(partNumerator),
                    baseManager.NumericToSql(partDenominator),
                    baseManager.NumericToSql(secondAddrNr),
                    baseManager.StringToSql(cwd),
                    baseManager.StringToSql(statusOwnerCd),
                    baseManager.StringToSql(subOwnerCd),
                    baseManager.NumericToSql(partPercent)
                );
            baseManager.Connection.ExecuteNonQuery(sqlInsert);
        }
    }

    /// <summary>
    /// The same participation values without the sub-owner codes and percentage, saved through a
    /// separate insert template.
    /// </summary>
    public class ParcelParticipation
    {
        private int addrNr;
        private int parcelIntNum;
        private double partNumerator;
        private double partDenominator;
        private int? secondAddrNr;
        private string cwd;

        private IDBMBaseManager baseManager;

        public ParcelParticipation(IDBMBaseManager baseManager,
            int addrNr,
            int parcelIntNum,
            double partNumerator,
            double partDenominator,
            int? secondAddrNr,
            string cwd
            )
        {
            this.baseManager = baseManager;
            this.addrNr = addrNr;
            this.parcelIntNum = parcelIntNum;
            this.partNumerator = partNumerator;
            this.partDenominator = partDenominator;
            this.secondAddrNr = secondAddrNr;
            this.cwd = cwd;
        }

        public void SaveToDB()
        {
            string sqlInsertParcelParticipation = GMLParserSqls.INSERT_INTO_V_PARCEL_PARTICIPATION;
            // Six arguments fill `{0}` to `{5}`, with `cwd` last as `{5}`.
            string sqlInsert = String.Format(sqlInsertParcelParticipation,
                    baseManager.NumericToSql(addrNr),
                    baseManager.NumericToSql(parcelIntNum),
                    baseManager.NumericToSql(partNumerator),
                    baseManager.NumericToSql(partDenominator),
                    baseManager.NumericToSql(secondAddrNr),
                    baseManager.StringToSql(cwd)
                );
            baseManager.Connection.ExecuteNonQuery(sqlInsert);
        }
    }


    /// <summary>
    /// A community keyed by four codes plus a name. It is inserted only if no row with those codes
    /// is found.
    /// </summary>
    public class Community
    {
        private string countyCd;
        private string districtCd;
        private string municipalityCd;
        private string communityCd;
        private string communityName;

        private IDBMBaseManager baseManager;

        public Community(IDBMBaseManager baseManager,
            string countyCd,
            string districtCd,
            string municipalityCd,
            string communityCd,
            string communityName
            )
        {
            this.baseManager = baseManager;
            this.countyCd = countyCd;
            this.districtCd = districtCd;
            this.municipalityCd = municipalityCd;
            this.communityCd = communityCd;
            this.communityName = communityName;
        }

        public void SaveToDB()
        {
            string sqlSelectCommunity = GMLParserSqls.SELECT_COMMUNITY_CD_FROM_F_COMMUNITY;
            // The lookup uses only the four codes, not the name. A row that has the same codes but
            // another name therefore counts as existing and is left unchanged.
            string sql = String.Format(sqlSelectCommunity,
                    baseManager.StringToSql(countyCd),
                    baseManager.StringToSql(districtCd),
                    baseManager.StringToSql(municipalityCd),
                    baseManager.StringToSql(communityCd)
                );

            // The existence reader is closed before the insert runs.
            bool exists;
            // `exists` is true when the query returns at least one row. How many rows come back
            // makes no difference.
            using (IDataReader rdr = baseManager.Connection.ExecuteReader(sql))
                exists = rdr.Read();
            {
                if (!exists)
                {
                    string sqlInsertCommunity = GMLParserSqls.INSERT_INTO_F_COMMUNITY;
                    // Five arguments fill `{0}` to `{4}`: the same four codes as the lookup, then
                    // the name as `{4}`.
                    string sqlInsert = String.Format(sqlInsertCommunity,
                                   baseManager.StringToSql(countyCd),
                                   baseManager.StringToSql(districtCd),
                                   baseManager.StringToSql(municipalityCd),
                                   baseManager.StringToSql(communityCd),
                                   baseManager.StringToSql(communityName)
                                   );
                    baseManager.Connection.ExecuteNonQuery(sqlInsert);
                }
            }
        }
    }

}
