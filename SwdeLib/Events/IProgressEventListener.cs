namespace SwdeLib.Events
{
    /// <summary>
    /// Implementations of this interface will be notified when specific progress event take place
    /// </summary>
    public interface IProgressEventListener
    {
        /// <summary>
        /// Receives each progress report; eventArgs carries both percent and text.
        /// </summary>
        void eventHandle(object sender, ProgressEventArgs eventArgs);
    }
}
