namespace TalvaVo.ForesTax.Data
{
    /// <summary>
    /// Imenica
    /// </summary>
    public enum NounGender : byte
    {
        /// <summary>
        /// Zero is the default for an unset byte field, so unassigned nouns read as Unknown.
        /// </summary>
        Unknown = 0,
        Masculine = 1,
        Feminine = 2,
        Neuter = 3
    }

    /// <summary>
    /// Copy status
    /// </summary>
    public enum DataCopyStatus
    {
        /// <summary>
        /// The order runs Ready, Working, Finished, with Ready as the default value.
        /// </summary>
        Ready,                // Prvobitno stanje
        Working,              // Podaci se prenose
        Finished              // Podaci su preneti
    }
}
