using System;

namespace SwdeLib.Cfg
{
	/// <summary>
	/// Obiekt konfiguracji procesu importu.
	/// </summary>
	public sealed class SwdeImportConfig : ICloneable
	{
		/// <summary>
		/// Tryb bazodanowy.
		/// </summary>
		private SwdeImportDbConfig dbConfig;

		/// <summary>
		/// Tryb swde.
		/// </summary>
		private SwdeImportSwdeConfig swdeConfig;

		/// <summary>
		/// Konstruktor obiektu.
		/// </summary>
		public SwdeImportConfig()
		{
			dbConfig = new SwdeImportDbConfig();
			swdeConfig = new SwdeImportSwdeConfig();
		}

		/// <summary>
		/// Konstruktor kopiujący.
		/// </summary>
		private SwdeImportConfig(SwdeImportConfig config)
		{
			// Both sub-configs are cloned, so changes to the copy never reach the original.
			dbConfig = (SwdeImportDbConfig)config.dbConfig.Clone();
			swdeConfig = (SwdeImportSwdeConfig)config.swdeConfig.Clone();
		}

		/// <summary>
		/// Obowiązkowa funkcja ICloneable.
		/// </summary>
		public Object Clone()
		{
			// The copy constructor is private, so Clone is the only way to get an independent
			// copy.
			return new SwdeImportConfig(this);
		}

		/// <summary>
		/// Obiekt konfiguracji trybu bazodanowego.
		/// </summary>
		public SwdeImportDbConfig DbConfig
		{
			get { return dbConfig; }
		}

		/// <summary>
		/// Obiekt konfiguracji trybu swde.
		/// </summary>
		public SwdeImportSwdeConfig SwdeConfig
		{
			get { return swdeConfig; }
		}
	}
}
