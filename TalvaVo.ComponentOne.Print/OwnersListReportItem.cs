/*
 * Holds one owner entry: name parts, address number, land register number and parcel number.
 * Full_Name joins the trimmed first and last names with a space. UniqueKey adds the register
 * number after a slash, so one person on two register units makes two entries.
 */
namespace TalvaVo.ComponentOne.Print
{
    /// <summary>
    /// Element listy wójta: imię i nazwisko
    /// </summary>
    internal class OwnersListReportItem
    {
        public string Full_Name
        {
            get
            {
                return string.Format("{0} {1}", First_Name.Trim(), Last_Name.Trim());
            }
        }

        public string First_Name { get; private set; }
        public string Last_Name { get; private set; }
        public int AddrNr { get; private set; }
        /// <summary>
        /// Settable after construction; getReportData fills it only for the entry it keeps.
        /// </summary>
        public string PARCEL_NR { get; set; }

        public string LAND_REGISTER_NR
        {
            get;
            private set;
        }

        public string UniqueKey
        {
            get
            {
                return string.Format("{0}/{1}", Full_Name, LAND_REGISTER_NR);
            }
        }

        public OwnersListReportItem(int addr_nr, string first_Name, string last_Name, string lRegNr)
        {
            AddrNr = addr_nr;
            First_Name = first_Name;
            Last_Name = last_Name;
            LAND_REGISTER_NR = lRegNr;
        }
    }
}
