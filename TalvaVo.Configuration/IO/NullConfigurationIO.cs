/*
 * A do-nothing IConfigurationIO: it reports not initialised and not read-only. Read leaves the
 * data set as it is and Write stores nothing.
 */
using TalvaVo.Configuration;
using TalvaVo.Configuration.Data;


namespace TalvaVo.Configuration.IO
{
	public class NullConfigurationIO : IConfigurationIO
	{
		public NullConfigurationIO()
		{
		}

		public bool Initialized
		{
			get { return false; }
		}

		public bool IsReadOnly
		{
			get { return false; }
		}

		public void Read(ConfigurationDataSet configDataSet)
		{ }

		public void Write(ConfigurationDataSet configDataSet)
		{ }
	}
}
