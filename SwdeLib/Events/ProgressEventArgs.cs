/*
 * Carries one progress report, a percentage and a message, set once and then only read through the
 * getters.
 */
namespace SwdeLib.Events
{
    public class ProgressEventArgs
    {
        private string progressInfo;
        private int progressPercent;

        /// <summary>
        /// The percent is stored as given, with no range check.
        /// </summary>
        public ProgressEventArgs(int percent, string info)
        {
            progressInfo = info;
            progressPercent = percent;
        }

        public string getProgressInfo()
        {
            return progressInfo;
        }

        public int getProgressPercent()
        {
            return progressPercent;
        }
    }
}
