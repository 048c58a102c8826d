using System.Windows.Forms;

namespace TalvaVo.ApplicationProduct
{
    /// <summary>
    /// Message boxes for the program's forms: errors and information.
    /// </summary>
    public static class FormUtils
    {
        public static void ShowError(string message)
        {
            MessageBox.Show(message, "Błąd", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static void ShowMessage(string message)
        {
            MessageBox.Show(message, "Informacja", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}
