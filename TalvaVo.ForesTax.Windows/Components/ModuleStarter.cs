/*
 * Declares the numeric identifiers of the startable modules as an enum with explicit values from 0
 * to 14. It also declares four event-handler delegate types, each taking a sender and its own
 * event-args type.
 */
using System;
using System.Windows.Forms;

namespace TalvaVo.ForesTax.Windows.Components
{
    /// <summary>
    /// Moduły startujące
    /// </summary>
    public enum ModuleStarterModuleId
    {
        /// <summary>
        /// None is 0, so an enum field or variable that is never assigned holds None.
        /// </summary>
        None = 0,
        TaxDescription = 1,
        ParcelList = 2,
        DesignPerform = 3,
        OrderList = 4,
        RealizationList = 5,
        InoutSnag = 6,
        InoutWildDamage = 7,
        InoutFireFiles = 8,
        InoutDiseaseRegister = 9,
        WoodStorehouse = 10,
        WoodContract = 11,
        WoodOrder = 12,
        WoodQuantity = 13,
        /// <summary>
        /// Every value is written out, so reordering members keeps existing numbers stable; the
        /// next free value is 15.
        /// </summary>
        Map = 14
    }

    /// <summary>
    /// EventHandler typu ModuleStarter
    /// </summary>
    public delegate void ModuleStarterEventHandler(object sender, ModuleStarterEventArgs e);

    /// <summary>
    /// EventHandler typu ModuleStarterArodesIntNum
    /// </summary>
    public delegate void ModuleStarterArodesIntNumEventHandler(object sender, ModuleStarterArodesIntNumEventArgs e);

    /// <summary>
    /// EventHandler typu ModuleStarterPlanPos
    /// </summary>
    public delegate void ModuleStarterPlanPosEventHandler(object sender, ModuleStarterPlanPosEventArgs e);

    /// <summary>
    /// EventHandler typu SubareaListByParcel
    /// </summary>
    public delegate void SubareaListByParcelEventHandler(object sender, SubareaListByParcelEventArgs e);
}
