/*
 * Builds the toolbar buttons for the community reports from one table and opens the matching
 * report dialog when such a button is used. Each report button's name is the prefix joined to a
 * CommunityReportMode name, so OpenCommunityReports gets the mode back from the name alone. The
 * group-reports button is separate and opens its own dialog. Both dialogs are modal, get the
 * current baseManager and are disposed when they close.
 */
using System;
using System.Collections.Generic;
using TalvaVo.ComponentOne.Print;
using TalvaVo.ComponentOne.Print.Forms;

namespace TalvaVo.ForesTax
{
    /// <summary>
    /// Part 013: the community report commands of the main window. Each report mode has a
    /// button named <see cref="CommunityReportButtonPrefix"/> + the mode's name.
    /// </summary>
    public partial class MainForm
    {
        private const string CommunityReportButtonPrefix = "communityReport";
        private const string CommunityGroupReportsButton = "communityGroupReports";

        /// <summary>
        /// There is one row per report button. Column 0 is the mode, whose name forms the button
        /// name, and column 1 is the caption shown. The buttons are added in row order.
        /// </summary>
        private static readonly object[,] CommunityReportCommands = new object[,] {
            { CommunityReportMode.All, "Wszystkie raporty (jeden plik)" },
            { CommunityReportMode.TaxDescriptionReport, "Opis taksacyjny" },
            { CommunityReportMode.AreaVolumeGroupBySpeciesReport, "Tabela pow.-miąższ. wg typów siedliskowych" },
            { CommunityReportMode.AreaVolumeGroupByForestFuncReport, "Tabela pow.-miąższ. wg funkcji lasu" },
            { CommunityReportMode.ForestLandRegisterReport, "Rejestr działek leśnych wg właścicieli" },
            { CommunityReportMode.ExtractFromForestLandRegister, "Zadania gospodarki leśnej dla właścicieli" },
            { CommunityReportMode.EconomicTasksDesignedToPerform, "Zestawienie zadań gospodarczych" },
            { CommunityReportMode.ParcelList, "Wykaz działek" },
            { CommunityReportMode.OwnersList, "Wykaz właścicieli" },
            { CommunityReportMode.ListOfSymbols, "Wykaz skrótów i symboli" },
            { CommunityReportMode.ListOfForestAreaWithoutForests, "Wykaz powierzchni leśnych niezalesionych" },
            { CommunityReportMode.ListOfLandForAfforestation, "Wykaz gruntów do zalesienia" },
            { CommunityReportMode.SummaryOfForestAreaOnNonForestLandArable, "Las na nieleśnych użytkach gruntowych" },
            { CommunityReportMode.EnviroProtect, "Zestawienie walorów przyrodniczych" },
            { CommunityReportMode.EtatReport, "Etaty" },
            { CommunityReportMode.HODReport, "Zestawienie zabiegów hodowli lasu" },
            { CommunityReportMode.PRebReport, "Użytkowanie przedrębne" },
            { CommunityReportMode.ZwiazZGospLes, "Grunty związane z gospodarką leśną" }
        };

        /// <summary>
        /// Adds a button per report mode and the group reports' button; returns their names.
        /// </summary>
        private string[] AddCommunityReportButtons()
        {
            List<string> names = new List<string>();
            for (int i = 0; i < CommunityReportCommands.GetLength(0); i++)
            {
                // Concatenation uses the enum's name, e.g. ParcelList gives
                // "communityReportParcelList".
                string name = CommunityReportButtonPrefix + CommunityReportCommands[i, 0];
                menuToolBarCreator.AddButton(name, (string)CommunityReportCommands[i, 1]);
                names.Add(name);
            }
            // This button is added after the 18 report rows, so the returned array holds 19 names
            // with this one last. Its name does not start with CommunityReportButtonPrefix.
            menuToolBarCreator.AddButton(CommunityGroupReportsButton, "Zestawienie raportów dla obrębów");
            names.Add(CommunityGroupReportsButton);
            return names.ToArray();
        }

        private void OpenCommunityReports(string buttonName)
        {
            // Takes the text after the prefix, e.g. "communityReportEtatReport" gives EtatReport.
            // Enum.Parse throws for any name that is not the prefix plus a defined mode name, such
            // as the group-reports button's.
            CommunityReportMode mode = (CommunityReportMode)Enum.Parse(typeof(CommunityReportMode),
                buttonName.Substring(CommunityReportButtonPrefix.Length));
            using (FormCommunityReports form = new FormCommunityReports(baseManager))
            {
                form.ReportMode = mode;
                form.ShowDialog(this);
            }
        }

        private void OpenCommunityGroupReports()
        {
            // This dialog is built without arguments and receives the manager through SetParams
            // before it is shown.
            using (FormCommunityGroupReports form = new FormCommunityGroupReports())
            {
                form.SetParams(baseManager);
                form.ShowDialog(this);
            }
        }
    }
}
