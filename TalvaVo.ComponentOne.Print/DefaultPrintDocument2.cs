using System.ComponentModel;
using C1.C1Preview;
using System.Drawing.Printing;

namespace TalvaVo.ComponentOne.Print
{
	/// <summary>
	/// Summary description for DefaultPrintDocument.
	/// </summary>
	public class DefaultPrintDocument2 : System.ComponentModel.Component
	{
		#region Constructors
		/// <summary>
		/// Registers itself with the designer container so the container disposes it.
		/// </summary>
		public DefaultPrintDocument2(System.ComponentModel.IContainer container) : this()
		{
			///
			/// Required for designer support
			///
			container.Add(this);
		}

		public DefaultPrintDocument2()
		{
			///
			/// This call is required by the Windows.Forms Designer.
			///
			InitializeComponent();

		}
		#endregion

		#region Public properties
		/// <summary>
		/// The same instance is always returned. It is created once in InitializeComponent and
		/// never replaced.
		/// </summary>
		public C1PrintDocument Document
		{
			get
			{
				return m_printDocument;
			}
		}
	    #endregion
		#region Component Designer generated code
		#region Private data members
		private C1PrintDocument m_printDocument;
		private System.ComponentModel.Container components;
		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            m_printDocument = new C1.C1Preview.C1PrintDocument();
            m_printDocument.DefaultUnit = UnitTypeEnum.Point;
            m_printDocument.PageLayouts.Default.PageSettings = new C1.C1Preview.C1PageSettings(false,
                System.Drawing.Printing.PaperKind.A4, false, "25.4mm", "25.4mm", "25.4mm", "25.4mm");
        }
		#endregion
	}
}
