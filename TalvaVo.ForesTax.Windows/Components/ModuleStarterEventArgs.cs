using System;

namespace TalvaVo.ForesTax.Windows.Components
{
    /// <summary>
    /// Argumenty zdarzenia uruchomienia modułu
    /// </summary>
    public class ModuleStarterEventArgs : EventArgs
    {
        private readonly ModuleStarterModuleId moduleId;

        public ModuleStarterEventArgs(ModuleStarterModuleId moduleId)
        {
            this.moduleId = moduleId;
        }

        /// <summary>
        /// Identyfikator uruchamianego modułu
        /// </summary>
        public ModuleStarterModuleId ModuleId
        {
            get { return moduleId; }
        }
    }

    /// <summary>
    /// Argumenty zdarzenia uruchomienia modułu dla wydzielenia (ARODES_INT_NUM)
    /// </summary>
    public class ModuleStarterArodesIntNumEventArgs : ModuleStarterEventArgs
    {
        private readonly int arodesIntNum;

        public ModuleStarterArodesIntNumEventArgs(ModuleStarterModuleId moduleId, int arodesIntNum)
            : base(moduleId)
        {
            this.arodesIntNum = arodesIntNum;
        }

        /// <summary>
        /// Wewnętrzny numer wydzielenia
        /// </summary>
        public int ArodesIntNum
        {
            get { return arodesIntNum; }
        }
    }

    /// <summary>
    /// Argumenty zdarzenia uruchomienia modułu dla pozycji planu
    /// </summary>
    public class ModuleStarterPlanPosEventArgs : ModuleStarterEventArgs
    {
        private readonly int planPosNr;

        public ModuleStarterPlanPosEventArgs(ModuleStarterModuleId moduleId, int planPosNr)
            : base(moduleId)
        {
            this.planPosNr = planPosNr;
        }

        /// <summary>
        /// Numer pozycji planu
        /// </summary>
        public int PlanPosNr
        {
            get { return planPosNr; }
        }
    }

    /// <summary>
    /// Argumenty zdarzenia pokazania listy wydzieleń działki (PARCEL_INT_NUM)
    /// </summary>
    public class SubareaListByParcelEventArgs : EventArgs
    {
        private readonly int parcelIntNum;

        public SubareaListByParcelEventArgs(int parcelIntNum)
        {
            this.parcelIntNum = parcelIntNum;
        }

        /// <summary>
        /// Wewnętrzny numer działki
        /// </summary>
        public int ParcelIntNum
        {
            get { return parcelIntNum; }
        }
    }
}
