/*
 * Reads and writes a ConfigurationDataSet as INI-style text. A file holds [Section] lines,
 * name=value string properties and name[Integer]=value or name[Double]=value typed properties. A
 * comment of three comment characters right above a section or property becomes its INFO text.
 * Read clears the data set and refills its section and property tables line by line; Write
 * recreates the file from those tables. Both sides use the same comment form and carry line breaks
 * inside string values as '\r'. The settings are fields that share lock(this) with Read and Write.
 */
using System;
using System.Text;
using System.IO;
using System.Data;
using TalvaVo.Configuration;
using TalvaVo.Configuration.Data;
using System.Globalization;


namespace TalvaVo.Configuration.IO
{
	public class IniConfigurationIO : IConfigurationIO
	{
		public IniConfigurationIO(string iniFilePath)
			: this(iniFilePath, DefaultFileEncoding, DefaultCommentsCharacter) { }

		public IniConfigurationIO(string iniFilePath, Encoding encoding)
			: this(iniFilePath, encoding, DefaultCommentsCharacter) { }

		public IniConfigurationIO(string iniFilePath, Encoding encoding, char commentsChar)
		{
			if (iniFilePath == null)
				throw new ArgumentNullException("iniFilePath");
			if (iniFilePath.Length == 0)
				throw new ArgumentException("A file path can not be an empty string!", "iniFilePath");

			// Splitting on the invalid characters gives more than one piece exactly when at least
			// one of them occurs in the path.
			if (iniFilePath.Split(Path.GetInvalidPathChars()).Length > 1)
				throw new ArgumentException("A file path contains an invalid characters!", "iniFilePath");

			// A null encoding falls back to Encoding.Default, not to DefaultFileEncoding.
			if (encoding == null)
				encoding = Encoding.Default;

			if (CommentsCharacters.IndexOf(commentsChar) == -1)
				throw new ArgumentException("Unexpected character for a comments!", "commentsChar");

			commentsCharacter = commentsChar;
			// With no default section, properties before the first [Section] line are ignored, or
			// rejected when ThrowOnReadError is set.
			defaultSectionName = null;
			fileEncoding = encoding;
			filePath = iniFilePath;
			replaceNewLineFromString = true;
			throwOnReadError = false;
		}

		public char CommentsCharacter
		{
			get { return commentsCharacter; }
			set
			{
				if (CommentsCharacters.IndexOf(value) == -1)
					throw new ArgumentException("The character was not found in the CommentsCharacters!");

				// The setters take the same lock as Read and Write, so a change waits until a
				// running read or write has finished.
				lock (this)
				{
					if (commentsCharacter != value)
						commentsCharacter = value;
				}
			}
		}

		public static Encoding DefaultFileEncoding
		{
			// Builds the code-page 1250 encoding on each call.
			get { return Encoding.GetEncoding(1250); }
		}

		public string DefaultSectionName
		{
			get { return defaultSectionName; }
			set
			{
				lock (this)
				{
					if (defaultSectionName != value)
						defaultSectionName = value;
				}
			}
		}

		public Encoding FileEncoding
		{
			get { return fileEncoding; }
			set
			{
				lock (this)
				{
					if(fileEncoding != value)
						fileEncoding = value;
				}
			}
		}

		public string FilePath { get { return filePath; } }

		public virtual bool Initialized
		{
			// Whether the file exists. Read returns early when it does not, leaving the data set
			// untouched.
			get { return File.Exists(filePath); }
		}

		public virtual bool IsReadOnly
		{
			get
			{
				// A missing file counts as writable, since Write will create it.
				if (!File.Exists(filePath))
					return false;

				FileAttributes attrs = File.GetAttributes(filePath);

				return ((attrs & FileAttributes.ReadOnly) == FileAttributes.ReadOnly);
			}
		}

		public void Read(ConfigurationDataSet configDataSet)
		{
			if (!Initialized)
				return;

			lock (this)
			{
				string prevLine = null;

				using (StreamReader iniFile = new StreamReader(filePath, fileEncoding))
				{
					// Existing rows are dropped only once the file is known to exist and opens.
					configDataSet.ClearAllRows();
					int lineNo = 0;
					try
					{
						string sectionName = null;
						DataView sectionView = new DataView(configDataSet.SectionTable);
						DataView propertyView = new DataView(configDataSet.PropertyTable);

						string line = ReadIniLine(iniFile);
						while (line != null)
						{
							// Only spaces and tabs are trimmed, so an indented comment or section
							// line is still recognised.
							line = line.TrimStart(TRIM_START_CHARACTERS);
							++lineNo;

							// Blank lines and lines whose first character is ';' or '#' are
							// skipped, whichever comment character is set.
							if ((line.Length > 0) && (line.IndexOfAny(CommentsCharacters.ToCharArray()) != 0))
							{
								char ch = line[0];

								if (ch == SECTION_OPEN_BRACKET_CHARACTER)
								{
									// The last ']' ends the name: "[Main]" gives "Main", and text
									// after that bracket is dropped. With no ']', the line is
									// ignored and the previous section stays current.
									int closeBracketIndex = line.LastIndexOf(SECTION_CLOSE_BRACKET_CHARACTER);
									if (closeBracketIndex > 0)
									{
										sectionName = line.Substring(1, closeBracketIndex - 1);

										object info = DBNull.Value;
										// INFO comes from the line just above, and only if it
										// starts with exactly three comment characters. Example:
										// ";;; Main options" trims to 13 characters out of 16, and
										// Substring(4) skips the marks plus the space to give
										// "Main options". A blank line in between breaks the link.
										if ((prevLine != null) && (prevLine.Length > 4) &&
											(((prevLine.Length - prevLine.TrimStart(
												CommentsCharacters.ToCharArray()).Length) == 3)))
											info = prevLine.Substring(4).TrimStart(TRIM_START_CHARACTERS);

										DataRowView sectionDataRowView = sectionView.AddNew();
										sectionDataRowView["SECTION"] = sectionName;
										sectionDataRowView["INFO"] = info;

										sectionDataRowView.EndEdit();
									}
								}
								else
								{
									// A property line must start with an ASCII letter. Anything
									// else is ignored, or throws when ThrowOnReadError is set.
									if (((ch >= 'a') && (ch <= 'z')) || ((ch >= 'A') && (ch <= 'Z')))
									{
										// The first property seen before any section creates the
										// default section row once. From then on sectionName is
										// set, so later lines skip this block.
										if ((sectionName != null) || ((sectionName == null) && (defaultSectionName != null)))
										{
											if (sectionName == null)
											{
												sectionName = defaultSectionName;

												DataRowView sectionDataRowView = sectionView.AddNew();
												sectionDataRowView["SECTION"] = sectionName;
												sectionDataRowView["INFO"] =  DEFAULT_SECTION_INFO;

												sectionDataRowView.EndEdit();
											}

											// Typed separators are tried before "=", because both
											// end in '='. Example: "Width[Integer]=42" gives name
											// "Width" and Int32 42, while checking "=" first would
											// yield a string property named "Width[Integer]".
											int separatorIndex = line.IndexOf(SEPARATOR_DOUBLE);
											string propertyName = null;
											object propertyValue = DBNull.Value;
											object info = DBNull.Value;
											int effectiveSeparator = 0;

											if (separatorIndex > 0)
											{
												propertyName = line.Substring(0, separatorIndex);
												// Invariant culture, matching how Write formats
												// doubles, so "1.5" reads the same on any machine.
												propertyValue = Double.Parse(line.Substring(separatorIndex + SEPARATOR_DOUBLE.Length),
													NumberFormatInfo.InvariantInfo);
												effectiveSeparator = 1;
											}
											else
											{
												separatorIndex = line.IndexOf(SEPARATOR_INTEGER);
												if (separatorIndex > 0)
												{
													propertyName = line.Substring(0, separatorIndex);
													propertyValue = Int32.Parse(line.Substring(separatorIndex + SEPARATOR_INTEGER.Length));
													effectiveSeparator = 2;
												}
												else
												{
													separatorIndex = line.IndexOf(SEPARATOR_STRING);
													if (separatorIndex > 0)
													{
														propertyName = line.Substring(0, separatorIndex);
														propertyValue = line.Substring(separatorIndex + SEPARATOR_STRING.Length);
														effectiveSeparator = 3;
													}
													else
													{
														if (throwOnReadError)
															throw new ConfigurationIOException(
																String.Format("[Line {0}] Unexpected definition of property: '{1}'!", lineNo, line));
													}
												}
											}

											if (propertyName != null)
											{
												if ((prevLine != null) && (prevLine.Length > 4) &&
													(((prevLine.Length - prevLine.TrimStart(
														CommentsCharacters.ToCharArray()).Length) == 3)))
													info = prevLine.Substring(4).TrimStart(TRIM_START_CHARACTERS);

												DataRowView propertyDataRowView = propertyView.AddNew();
												propertyDataRowView["SECTION"] = sectionName;
												propertyDataRowView["PROPERTY"] = propertyName;
												propertyDataRowView["INFO"] = info;

												switch (effectiveSeparator)
												{
													case 1:
														propertyDataRowView["DOUBLE"] = propertyValue;
														break;
													case 2:
														propertyDataRowView["INT32"] = propertyValue;
														break;
													case 3:
														// A '\r' inside the line survives ReadIniLine and is
														// turned back into Environment.NewLine here, undoing
														// Write's encoding.
														if (propertyValue != DBNull.Value)
														{
															if (replaceNewLineFromString)
															{
																string svalue = (string)propertyValue;
																propertyValue = svalue.Replace(UNDEF_CARET_RETURN_CHARACTER.ToString(), Environment.NewLine);
															}
														}

														propertyDataRowView["STRING"] = propertyValue;
														break;
												}

												if (effectiveSeparator >= 1)
													propertyDataRowView.EndEdit();
											}
										}
										else
										{
											if (throwOnReadError)
												throw new ConfigurationIOException(
													String.Format("[Line {0}] An unknown declaration before section: '{1}'!", lineNo, line));
										}
									}
									else
									{
										if (throwOnReadError)
											throw new ConfigurationIOException(
												String.Format("[Line {0}] Unexpected first character of property : '{1}'!", lineNo, line));
									}
								}
							}

							// Every line, blank or not, becomes prevLine, so a comment applies
							// only to the item directly below it.
							prevLine = line;

							line = ReadIniLine(iniFile);
						}
					}
					finally
					{
						// Runs even when a line throws, so rows read before the failing line stay
						// in the data set as accepted rows.
						configDataSet.AcceptChanges();
					}
				}
			}
		}

		public bool ReplaceNewLineFromString
		{
			get { return replaceNewLineFromString; }
			set
			{
				lock (this)
				{
					if (replaceNewLineFromString != value)
						replaceNewLineFromString = value;
				}
			}
		}

		public bool ThrowOnReadError
		{
			get { return throwOnReadError; }
			set
			{
				lock (this)
				{
					if (throwOnReadError != value)
						throwOnReadError = value;
				}
			}
		}

		/// <summary>
		/// Overwrites the whole file after making sure its folder exists. Sections follow the
		/// section view's order, with a blank line between sections.
		/// </summary>
		public void Write(ConfigurationDataSet configDataSet)
		{
			lock (this)
			{
				ConfigurationIOUtils.CreateDirectoriesIfNeeded(Path.GetDirectoryName(filePath));

				using (StreamWriter outFile = new StreamWriter(filePath, false, fileEncoding))
				{
					DataView sectionView = new DataView(configDataSet.SectionTable);
					DataView propertyView = new DataView(configDataSet.PropertyTable);

					for (int sectionRowIndex = 0; sectionRowIndex < sectionView.Count; ++sectionRowIndex)
					{
						DataRowView sectionRowView = sectionView[sectionRowIndex];

						if (sectionRowIndex > 0)
							outFile.WriteLine();

						string sectionName = (string)(sectionRowView["SECTION"]);
						if (sectionRowView["INFO"] != DBNull.Value)
							outFile.WriteLine(COMMENTS_TEMPLATE, commentsCharacter, sectionRowView["INFO"]);
						outFile.WriteLine(SECTION_TEMPLATE, sectionName);

						// Limits the property view to this section's rows. Single quotes in the
						// name are doubled, as DataView filter expressions require.
						propertyView.RowFilter = String.Format("[{0}]='{1}'", ConfigurationSection.SECTION_NAME_COLUMN_NAME,
							sectionName.Replace("'", "''"));

						for (int propertyRowIndex = 0; propertyRowIndex < propertyView.Count; ++propertyRowIndex)
						{
							DataRowView propertyRowView = propertyView[propertyRowIndex];

							string name = (string)propertyRowView["PROPERTY"];

							// A property without a value (an empty string array is kept as null) is left
							// out; the section's Init methods give it back as the empty array.
							if (propertyRowView["DOUBLE"] == DBNull.Value && propertyRowView["INT32"] == DBNull.Value
								&& propertyRowView["STRING"] == DBNull.Value)
								continue;

							if (propertyRowView["INFO"] != DBNull.Value)
							{
								// The blank line keeps the comment from attaching to the property
								// above, while leaving it directly over its own property.
								outFile.WriteLine();
								outFile.WriteLine(COMMENTS_TEMPLATE, commentsCharacter, propertyRowView["INFO"]);
							}

							if (propertyRowView["DOUBLE"] != DBNull.Value)
								outFile.WriteLine(PROPERTY_DOUBLE_TEMPLATE, name,
									((double)propertyRowView["DOUBLE"]).ToString(NumberFormatInfo.InvariantInfo));
							else if (propertyRowView["INT32"] != DBNull.Value)
								outFile.WriteLine(PROPERTY_INTEGER_TEMPLATE, name, propertyRowView["INT32"]);
							else
							{
								// Only reached when STRING holds a value, because of the skip
								// above, so svalue is not null here.
								string svalue = ConfigurationUtils.DBStringToString(propertyRowView["STRING"]);
								if (replaceNewLineFromString)
								{
									// Existing '\r' characters are removed, then each '\n' becomes
									// '\r'. So "a\r\nb" is stored on one line as "a\rb", and Read
									// gives back "a" + Environment.NewLine + "b".
									svalue = svalue.Replace(UNDEF_CARET_RETURN_CHARACTER.ToString(),
										String.Empty);
									svalue = svalue.Replace(NEW_LINE_CHARACTER, UNDEF_CARET_RETURN_CHARACTER);
								}

								outFile.WriteLine(PROPERTY_STRING_TEMPLATE, name, svalue);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Reads one line that ends at '\n' only, so a '\r' that Write put in place of a line break
		/// stays in the value; a '\r' before the '\n' is dropped. Null at the end of the file.
		/// </summary>
		private static string ReadIniLine(StreamReader reader)
		{
			// Checking before reading means a file that ends in '\n' yields no extra empty line at
			// the end.
			if (reader.Peek() < 0)
				return null;
			StringBuilder line = new StringBuilder();
			int ch;
			while (((ch = reader.Read()) >= 0) && (ch != NEW_LINE_CHARACTER))
				line.Append((char)ch);
			if ((line.Length > 0) && (line[line.Length - 1] == CARRET_RETURN_CHARACTER))
				line.Length--;
			return line.ToString();
		}

		public const char DefaultCommentsCharacter = ';';
		/// <summary>
		/// Both characters count as comment marks when reading. Only the chosen CommentsCharacter
		/// is written.
		/// </summary>
		public const string CommentsCharacters = ";#";		
		public const string DefaultFileExtension = ".ini";

		#region Private Members
		private const char CARRET_RETURN_CHARACTER = '\r';
		private const string COMMENTS_TEMPLATE = "{0}{0}{0} {1}";
		private const string DEFAULT_SECTION_INFO = "This is a default section.";
		private const char NEW_LINE_CHARACTER = '\n';
		private const string PROPERTY_DOUBLE_TEMPLATE = "{0}[Double]={1}";
		private const string PROPERTY_INTEGER_TEMPLATE = "{0}[Integer]={1}";
		private const string PROPERTY_STRING_TEMPLATE = "{0}={1}";
		private const char SECTION_OPEN_BRACKET_CHARACTER = '[';
		private const char SECTION_CLOSE_BRACKET_CHARACTER = ']';
		private const string SECTION_TEMPLATE = "[{0}]";
		private const string SEPARATOR_DOUBLE = "[Double]=";
		private const string SEPARATOR_INTEGER = "[Integer]=";
		private const string SEPARATOR_STRING = "=";
		private static readonly char[] TRIM_START_CHARACTERS = new char[] { ' ', '\t' };
		/// <summary>
		/// The '\r' that stands in for a line break inside a stored string value.
		/// </summary>
		private const char UNDEF_CARET_RETURN_CHARACTER = CARRET_RETURN_CHARACTER;
		private char commentsCharacter;
		private string defaultSectionName;
		private Encoding fileEncoding;
		private string filePath;
		private bool replaceNewLineFromString;
		private bool throwOnReadError;
		#endregion
	}
}
