using TalvaVo.ForesTax.TaxDescription.Forms;
using TalvaVo.ForesTax.Windows.Components;

namespace TalvaVo.ForesTax
{
    public partial class MainForm
    {
        /// <summary>
        /// Opens the stand description module (part 019) as an MDI child, showing the given stand (-1: none).
        /// A module the window's list asks for (its context menu) is opened here.
        /// </summary>
        private void OpenTaxDescription(int arodesIntNum)
        {
            var form = new FormTaxDescription(baseManager);
            form.MdiParent = this;
            form.StartModuleByArodesIntNum += (sender, ea) =>
            {
                switch (ea.ModuleId)
                {
                    case ModuleStarterModuleId.TaxDescription:
                        OpenTaxDescription(ea.ArodesIntNum);
                        break;
                    case ModuleStarterModuleId.ParcelList:
                        var parcelRegister = new TalvaVo.ForesTax.ParcelList.Forms.FormParcelListEditor();
                        parcelRegister.BaseManager = baseManager;
                        parcelRegister.MdiParent = this;
                        parcelRegister.Show();
                        break;
                }
            };
            form.Show();
            if (arodesIntNum >= 0)
                form.ShowArodes(arodesIntNum);
        }
    }
}
