/*
 * Names four combo box properties with values one to four; none is zero.
 */
#region Using directives

using System.Windows.Forms;

#endregion

namespace TalvaVo.Windows.Components.EditDialogs
{
	public enum ComboBoxEditType
	{
		Text = 0x01,
		SelectedValue = 0x02,
		SelectedIndex = 0x03,
		SelectedItem = 0x04
	}
}
