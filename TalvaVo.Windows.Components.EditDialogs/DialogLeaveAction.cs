/*
 * Byte-sized enum of four dialog leave actions, with None as zero.
 */
#region Using directives

using System.Windows.Forms;

#endregion

namespace TalvaVo.Windows.Components.EditDialogs
{
	public enum DialogLeaveAction : byte
	{
		None = 0x00,
		Cancel = 0x01,
		Ok = 0x02,
		OkIfSelectedCancelElse = 0x03
	}
}
