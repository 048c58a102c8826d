using System;
using SwdeLib.Entities;

namespace SwdeLib.Cfg {
/// <summary>
/// Klasa przechowująca konfigurację służące do obsługi importu danych
/// z plików SWDE.
/// </summary>
public sealed class SwdeImportSwdeConfig : ICloneable
{
	
	/// <summary>
	/// Kod encji punktów, na których będą zawieszane opisy (SKOG=G5PZG).
	/// </summary>
	private String defaultPointEntityCode;
	
	/// <summary>
	/// Prefiks nazwy pól geometrii. Wyrażany kodem encji (SKOG=G5).
	/// </summary>
	private String fieldNamePrefix;
	
	/// <summary>
	/// Nazwa strony kodowej, w jakiej zakodowano pliki SWDE (SKOG=ISO-8859-2).
	/// </summary>
	private String fileCharset;
	 
	/// <summary>
	/// Ścieżki do plików ujęte w znak rozdzielający ścieżki (SKOG=;) .
	/// </summary>
	private String filePaths;
	
	/// <summary>
	/// Domyślny konstruktor.
	/// </summary>
	public SwdeImportSwdeConfig()
	{
		// Defaults for a fresh config. filePaths starts empty rather than null, but the setters
		// accept null, so every getter may later return null.
		defaultPointEntityCode = "G5PZG";
		fieldNamePrefix = "G5";
		fileCharset = "ISO-8859-2";
		filePaths = "";
	}
	
	/// <param name="config">
	/// Klasa kopiowanego obiektu.
	/// </param>
	private SwdeImportSwdeConfig(SwdeImportSwdeConfig config)
	{
		// Copies all four fields. They are immutable strings, so the clone and the source can be
		// changed independently. A new field must be copied here too.
		defaultPointEntityCode = config.defaultPointEntityCode;
		fieldNamePrefix = config.fieldNamePrefix;
		fileCharset = config.fileCharset;
		filePaths = config.filePaths;
	}
	
	/// <summary>
	/// Metoda tworzy kopię bieżącego obiektu.
	/// </summary>
	/// <returns>Nowy obiekt.</returns>
	public object Clone()
	{
		// Goes through the private copy constructor, so Clone always matches what that constructor
		// copies.
		return new SwdeImportSwdeConfig(this);
	}
	
	/// <returns>
	/// Identyfikator (kod) encji - punktu do zawieszania obiektu
	/// lub null.
	/// </returns>
	public String getDefaultPointEntityCode() { return defaultPointEntityCode; }
	
	/// <returns>
	/// Prefiks używany w nazwach pól geometrii lub null.
	/// </returns>
	public String getFieldNamePrefix() { return fieldNamePrefix; }
	
	/// <returns>
	/// Kodowanie plików SWDE (np. ISO-8859-1) lub null.
	/// </returns>
	public String getFileCharset() { return fileCharset; }

	/// <returns>
	/// Ścieżki do plików lub null.
	/// </returns>
	public String getFilePaths() { return filePaths; }

	/// <param name="defaultPointEntityCode">
	/// Identyfikator (kod) encji - punktu do zawieszania obiektu.
	/// </param>
	public void setDefaultPointEntityCode(String defaultPointEntityCode)
	{
		this.defaultPointEntityCode = defaultPointEntityCode;
	}
	
	/// <param name="fieldNamePrefix">
	/// Prefiks używany w nazwach pól geometrii.
	/// </param>
	public void setFieldNamePrefix(String fieldNamePrefix)
	{
		this.fieldNamePrefix = fieldNamePrefix;
	}
	
	/// <param name="paths">
	/// Ścieżki do plików w postaci ujętej w znak rozdzielający ścieżki.
	/// </param>
	public void setFilePaths(String paths)
	{
		filePaths = paths;
	}
	
	/// <param name="fileCharset">Kodowanie plików SWDE (np. ISO-8859-1).</param>
	public void setFileCharset(String fileCharset)
	{
		this.fileCharset = fileCharset;
	}
}
}
