/*
 * Contract for loading and saving a ConfigurationDataSet, with checks on its backing store.
 */
using TalvaVo.Configuration.Data;

namespace TalvaVo.Configuration.IO
{
    public interface IConfigurationIO
    {
		bool Initialized { get; }
		
		bool IsReadOnly { get; }
		
		void Read(ConfigurationDataSet configDataSet);
		
		void Write(ConfigurationDataSet configDataSet);
    }
}
