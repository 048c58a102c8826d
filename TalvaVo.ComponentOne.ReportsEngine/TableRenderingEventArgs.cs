/*
 * Carries the ITableRenderer that a table rendering handler writes into; BaseTableReport's
 * OnTable...Rendering methods pass it on with the report as sender.
 */
using System;

namespace TalvaVo.ComponentOne.ReportsEngine {
    public class TableRenderingEventArgs : EventArgs {
        #region Pola prywatne

        private ITableRenderer m_tableRenderer;

        #endregion

        #region Konstruktory

        public TableRenderingEventArgs(ITableRenderer tableRenderer) {
            m_tableRenderer = tableRenderer;
        }

        #endregion

        #region Właściwości publiczne

        public ITableRenderer TableRenderer {
            get { return m_tableRenderer; }
        }

        #endregion
    }
}
