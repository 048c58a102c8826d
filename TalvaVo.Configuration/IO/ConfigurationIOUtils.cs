/*
 * Helpers for on-disk configuration storage. One creates a missing folder before a file is written
 * into it. The others build machine-wide or per-user application data folder paths from up to
 * three optional segments. Both path builders check each non-null segment the same way and append
 * the segments in company, application, version order. A null segment is skipped, so (null, "App",
 * "1.0") gives the data folder followed by App and then 1.0. The builders only compose the path
 * string; creating the folder is left to CreateDirectoriesIfNeeded.
 */
using System;
using System.IO;


namespace TalvaVo.Configuration.IO
{
	public sealed class ConfigurationIOUtils
	{
		/// <summary>
		/// Returns true only when the directory was missing and has just been created, and false
		/// when it already existed. An empty path (a bare file name's folder) is the current
		/// folder, so nothing is created.
		/// </summary>
		public static bool CreateDirectoriesIfNeeded(string fullDirectoryPath)
		{
			if (string.IsNullOrEmpty(fullDirectoryPath))
				return false;

			if (!Directory.Exists(fullDirectoryPath))
			{
				// CreateDirectory also creates any missing parent folders, so one call covers a
				// whole nested path.
				Directory.CreateDirectory(fullDirectoryPath);
				return true;
			}

			return false;
		}

		/// <summary>
		/// Rooted at the all-users application data folder. Each segment that is given must be
		/// non-empty and free of invalid path characters, or an ArgumentException names that
		/// parameter.
		/// </summary>
		public static string GetCommonApplicationDataDirectory(string companyName, string applicationName,
			string versionId)
		{
			// At least one segment is required. The exception names companyName even when all
			// three are null.
			if ((companyName == null) && (applicationName == null) && (versionId == null))
				throw new ArgumentNullException("companyName", "The all arguments can not be set to null!");

			string result = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

			if (companyName != null)
			{
				if (companyName.Length == 0)
					throw new ArgumentException("The company name can not be an empty string!", "companyName");
				// Path.GetInvalidPathChars does not include directory separators, so a segment
				// such as "A\B" passes and adds two folder levels.
				if (companyName.IndexOfAny(Path.GetInvalidPathChars()) != -1)
					throw new ArgumentException(
						"The company name can not contains any character from the Path.InvalidPathChars!",
						"companyName");

				// Path.Combine adds a separator only when one is needed between the parts.
				result = Path.Combine(result, companyName);
			}

			if (applicationName != null)
			{
				if (applicationName.Length == 0)
					throw new ArgumentException("The application name can not be an empty string!", "applicationName");
				if (applicationName.IndexOfAny(Path.GetInvalidPathChars()) != -1)
					throw new ArgumentException(
						"The application name can not contains any character from the Path.InvalidPathChars!",
						"applicationName");

				result = Path.Combine(result, applicationName);
			}

			if (versionId != null)
			{
				if (versionId.Length == 0)
					throw new ArgumentException("The version id can not be an empty string!", "versionId");
				if (versionId.IndexOfAny(Path.GetInvalidPathChars()) != -1)
					throw new ArgumentException(
						"The version id can not contains any character from the Path.InvalidPathChars!",
						"versionId");

				result = Path.Combine(result, versionId);
			}

			return result;
		}

		/// <summary>
		/// Same rules and order as GetCommonApplicationDataDirectory, but rooted at the current
		/// user's roaming application data folder.
		/// </summary>
		public static string GetUserApplicationDataDirectory(string companyName, string applicationName,
			string versionId)
		{
			if ((companyName == null) && (applicationName == null) && (versionId == null))
				throw new ArgumentNullException("companyName", "The all arguments can not be set to null!");

			// ApplicationData is the roaming per-user folder, so the result differs from user to
			// user.
			string result = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

			if (companyName != null)
			{
				if (companyName.Length == 0)
					throw new ArgumentException("The company name can not be an empty string!", "companyName");
				if (companyName.IndexOfAny(Path.GetInvalidPathChars()) != -1)
					throw new ArgumentException(
						"The company name can not contains any character from the Path.InvalidPathChars!",
						"companyName");

				result = Path.Combine(result, companyName);
			}

			if (applicationName != null)
			{
				if (applicationName.Length == 0)
					throw new ArgumentException("The application name can not be an empty string!", "applicationName");
				if (applicationName.IndexOfAny(Path.GetInvalidPathChars()) != -1)
					throw new ArgumentException(
						"The application name can not contains any character from the Path.InvalidPathChars!",
						"applicationName");

				result = Path.Combine(result, applicationName);
			}

			if (versionId != null)
			{
				if (versionId.Length == 0)
					throw new ArgumentException("The version id can not be an empty string!", "versionId");
				if (versionId.IndexOfAny(Path.GetInvalidPathChars()) != -1)
					throw new ArgumentException(
						"The version id can not contains any character from the Path.InvalidPathChars!", "versionId");

				result = Path.Combine(result, versionId);
			}

			return result;
		}
	}
}
