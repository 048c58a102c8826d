/*
 * Keeps one ApplicationConfiguration per process, built over a given IConfigurationIO. InitConfig
 * creates it and throws InvalidOperationException on any later call. GetConfig returns it, or null
 * before InitConfig, and ExistsConfig tells which case holds.
 */
using System;
using TalvaVo.Configuration.IO;


namespace TalvaVo.Configuration
{
	/// <summary>
	/// Klasa reprezentuje konfigurację aplikacji
	/// </summary>
	public class ApplicationConfiguration : ConfigurationBase
	{
		/// <summary>
		/// Private, so InitConfig is the only way to create an instance.
		/// </summary>
		private ApplicationConfiguration(IConfigurationIO configIO)
			: base(configIO) { }

		public static bool ExistsConfig()
		{
			return (applicationConfig != null);
		}

		public static ApplicationConfiguration GetConfig()
		{
			return applicationConfig;
		}

		public static ApplicationConfiguration InitConfig(IConfigurationIO configIO)
		{
			if (applicationConfig != null)
				throw new InvalidOperationException("The application config has been initialized already!");

			applicationConfig = new ApplicationConfiguration(configIO);

			return applicationConfig;
		}


		private static ApplicationConfiguration applicationConfig = null;
	}
}
