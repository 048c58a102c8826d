/*
 * Holds the settings for reading SWDE input files: a default point entity code, a field name
 * prefix, the file character set and the file paths as one string. The constructor fills in
 * defaults, and paired get and set methods read and replace each value. Clone produces an
 * independent copy through the private copy constructor.
 */
using System;

namespace SwdeLib.Cfg
{
    public sealed class SwdeImportSwdeConfig : ICloneable
    {
        private string defaultPointEntityCode;

        private string fieldNamePrefix;

        private string fileCharset;

        private string filePaths;

        public SwdeImportSwdeConfig()
        {
            defaultPointEntityCode = "G5PZG";
            fieldNamePrefix = "G5";
            // The import manager passes the value returned by getFileCharset to
            // Encoding.GetEncoding, so any replacement must be a name that call accepts.
            fileCharset = "ISO-8859-2";
            filePaths = "";
        }

        private SwdeImportSwdeConfig(SwdeImportSwdeConfig config)
        {
            defaultPointEntityCode = config.defaultPointEntityCode;
            fieldNamePrefix = config.fieldNamePrefix;
            fileCharset = config.fileCharset;
            filePaths = config.filePaths;
        }

        public object Clone()
        {
            return new SwdeImportSwdeConfig(this);
        }

        public string getDefaultPointEntityCode()
        {
            return defaultPointEntityCode;
        }

        public string getFieldNamePrefix()
        {
            return fieldNamePrefix;
        }

        public string getFileCharset()
        {
            return fileCharset;
        }

        public string getFilePaths()
        {
            return filePaths;
        }

        public void setDefaultPointEntityCode(string defaultPointEntityCode)
        {
            this.defaultPointEntityCode = defaultPointEntityCode;
        }

        public void setFieldNamePrefix(string fieldNamePrefix)
        {
            this.fieldNamePrefix = fieldNamePrefix;
        }

        /// <summary>
        /// Stores the paths as one string, with no splitting or checking here.
        /// </summary>
        public void setFilePaths(string paths)
        {
            this.filePaths = paths;
        }

        public void setFileCharset(string fileCharset)
        {
            this.fileCharset = fileCharset;
        }
    }
}
