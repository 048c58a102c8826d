/*
 * Declares the handler signatures for the dialog's value-changed and OK-result events.
 */
#region Using directives

using System.Windows.Forms;

#endregion

namespace TalvaVo.Windows.Components.EditDialogs
{
	public delegate void SingleValueChangedEventHandler( object sender, SingleValueChangedEventArgs e );
	public delegate void SingleValueOkDialogResultEventHandler( object sender, SingleValueOkDialogResultEventArgs e );
}
