/*
 * Shows the C1PrintDocument assigned to PrintDocument in a print preview control that fills a
 * centered dialog without navigation panel; the getter returns null when the control holds a
 * document of another type.
 */
using System.Windows.Forms;
using C1.C1PrintDocument;
using C1.Win.C1Preview;

namespace TalvaVo.ComponentOne.ReportsEngine.Forms
{
    /// <summary>
    /// Okno podglądu wydruku dokumentu C1PrintDocument (starszy silnik).
    /// </summary>
    public class PrintDocumentPreviewForm : Form
    {
        private C1PrintPreviewControl m_printPreviewControl;

        public PrintDocumentPreviewForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Dokument pokazywany w podglądzie.
        /// </summary>
        public C1PrintDocument PrintDocument
        {
            get { return m_printPreviewControl.Document as C1PrintDocument; }
            set { m_printPreviewControl.Document = value; }
        }

        private void InitializeComponent()
        {
            this.m_printPreviewControl = new C1PrintPreviewControl();
            this.SuspendLayout();
            // 
            // m_printPreviewControl
            // 
            this.m_printPreviewControl.Dock = DockStyle.Fill;
            this.m_printPreviewControl.Name = "m_printPreviewControl";
            this.m_printPreviewControl.NavigationPanelVisible = false;
            // 
            // PrintDocumentPreviewForm
            // 
            this.ClientSize = new System.Drawing.Size(900, 640);
            this.Controls.Add(this.m_printPreviewControl);
            this.MinimizeBox = false;
            this.Name = "PrintDocumentPreviewForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Podgląd wydruku";
            this.ResumeLayout(false);
        }
    }
}
