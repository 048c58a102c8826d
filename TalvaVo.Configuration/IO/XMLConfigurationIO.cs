/*
 * Keeps a ConfigurationDataSet as an XML file at a path checked once in the constructor.
 * Initialized and IsReadOnly query the file system on every call. Read loads only an existing
 * file, and Write first creates any missing directories; both ignore the schema.
 */
using System;
using System.IO;
using System.Data;
using TalvaVo.Configuration.Data;

namespace TalvaVo.Configuration.IO
{
	public class XMLConfigurationIO: IConfigurationIO
	{
        public const string DefaultFileExtension = ".cfg.xml";

		#region Fields
		
		private string filePath;
		
		#endregion //Fields
		
		#region Constructors
		
		public XMLConfigurationIO(string xmlFilePath)
		{
			if(xmlFilePath == null)
			{
				throw new ArgumentNullException("xmlFilePath");
			}
			
			if(xmlFilePath.Length == 0)
			{
				throw new ArgumentException("A file path can not be an empty string!", "xmlFilePath");
			}
			
			// Splitting yields more than one piece exactly when the path holds at least one
			// invalid character.
			if(xmlFilePath.Split(Path.GetInvalidPathChars()).Length > 1)
			{
				throw new ArgumentException("A file path contains an invalid characters!", "xmlFilePath");
			}
			
			filePath = xmlFilePath;
		}
		
		#endregion //Constructors
		
		#region Properties
		
		public string FilePath
		{
			get { return filePath; }
		}
		
		public virtual bool Initialized
		{
			get { return File.Exists(filePath); }
		}
		
		public virtual bool IsReadOnly
		{
			get 
			{
				// A missing file counts as writable, since Write can create it.
				if(!File.Exists(filePath))
				{
				    return false;
				}
	
				return (File.GetAttributes(filePath) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly;
			}
		}
		
		#endregion //Properties
		
		#region Public Methods

		public void Read(ConfigurationDataSet configDataSet)
		{
			// If the file is missing, the data set is left unchanged and nothing is thrown.
			if(Initialized)
			{
				configDataSet.ReadXml(filePath, XmlReadMode.IgnoreSchema);
			}
		}
		
		public void Write(ConfigurationDataSet configDataSet)
		{
			// The target directory must exist before WriteXml can create the file.
			ConfigurationIOUtils.CreateDirectoriesIfNeeded(Path.GetDirectoryName(filePath));
			configDataSet.WriteXml(filePath, XmlWriteMode.IgnoreSchema);
		}
		
		#endregion //Public Methods
	}
}
