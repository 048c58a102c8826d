using System.Xml.Schema;
using System.Data.Common;

using TalvaVo.DBManager;

namespace TalvaVo.ForesTax.Data
{
    /// <summary>
    /// Argumenty eventów wywo³ywanych przez proces Importu
    /// </summary>
    public class ImportXMLInfoEventsArgs
    {
        /// <summary>
        /// Message text as supplied by the importer, and may be null.
        /// </summary>
        public string Msg;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="msg"></param>
        public ImportXMLInfoEventsArgs(string msg)
        {
            this.Msg = msg;
        }

    }
}
