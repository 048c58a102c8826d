/*
 * Sets TabStop on a control and, by recursion, on every control below it. A control is skipped
 * when the TabStop property descriptor found for it carries a BrowsableAttribute set to false.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace TalvaVo.ForesTax.Windows
{
	/// <summary>
	/// Summary description for ControlUtils.
	/// </summary>
    public sealed class ControlUtils
    {
        #region Methods
        /// <summary>
        /// Ustawia TabStop kontrolki i wszystkich kontrolek podrzednych.
        /// </summary>
        public static void SetTabStopRecursive(Control control, bool tabStop)
        {
            // The property is looked up by its exact name, since ignoreCase is false.
            PropertyDescriptor pd = TypeDescriptor.GetProperties(control).Find("TabStop", false);
            bool isFound = false;

            // Only the first BrowsableAttribute found decides. Browsable(false) leaves TabStop
            // untouched, and true sets it.
            foreach (Attribute attr in pd.Attributes)
            {
                if (attr is BrowsableAttribute)
                {
                    isFound = true;

                    if (!(attr as BrowsableAttribute).Browsable)
                        break;

                    control.TabStop = tabStop;
                    break;
                }
            }

            // With no BrowsableAttribute on the descriptor, TabStop is set unconditionally.
            if (!isFound)
                control.TabStop = tabStop;

            // Children are visited even when this control itself was skipped.
            foreach (Control childControl in control.Controls)
                SetTabStopRecursive(childControl, tabStop);
        }

        #endregion
    }
}
