namespace TalvaVo.Configuration.IO
{
	/// <summary>
	/// Represents an interface used to read and write configuration from different sources.
	/// </summary>
	public interface IConfigurationIO
	{
		/// <summary>
		/// Initialized means a stored configuration exists to be read. For IniConfigurationIO, this
		/// is whether the file exists.
		/// </summary>
		bool Initialized { get; }
		bool IsReadOnly { get; }

		void Read(TalvaVo.Configuration.Data.ConfigurationDataSet configDataSet);

		void Write(TalvaVo.Configuration.Data.ConfigurationDataSet configDataSet);
	}
}
