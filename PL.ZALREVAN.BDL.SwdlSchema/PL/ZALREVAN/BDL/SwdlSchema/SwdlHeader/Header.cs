/*
 * Holds the export metadata written as the header element: format version, data source,
 * responsible person and export date. The version and date are Object properties delegating to
 * value wrappers. Data source and responsible person are plain child objects that callers may
 * replace.
 */
using PL.ZALREVAN.BDL.SwdlSchema.XmlTypes;
using System;
using System.Xml.Serialization;

namespace PL.ZALREVAN.BDL.SwdlSchema.SwdlHeader
{
    /// <summary>
    /// Klasa przechowuje metadane
    /// </summary>
    [Serializable,
    XmlRoot(ElementName = "header")]
    public class Header
    {
        private XmlDouble _swdlVersion;
        private DataSource _dataSource;
        private ResponsiblePerson _responsiblePerson;
        private XmlDate _exportDate;

        [XmlElement(ElementName = "swdlVersion", Type = typeof(String))]
        public Object SwdlVersion
        {
            get { return _swdlVersion.Value; }
            set
            {
                _swdlVersion.Value = value;
            }
        }

        [XmlElement(ElementName = "dataSource")]
        public DataSource DataSource { get { return _dataSource; } set { _dataSource = value; } }

        [XmlElement(ElementName = "responsiblePerson")]
        public ResponsiblePerson ResponsiblePerson { get { return _responsiblePerson; } set { _responsiblePerson = value; } }
        [XmlElement(ElementName = "exportDate", Type = typeof(String))]
        public Object ExportDate
        {
            get { return _exportDate.Value; }
            set
            {
                _exportDate.Value = value;
            }
        }

        public Header()
        {
            _swdlVersion = new XmlDouble(false);
            // Presets the version to "3", passed as a string through the wrapper's setter, so a
            // newly built header carries it without further assignment.
            _swdlVersion.Value = "3";
            _dataSource = new DataSource();
            _responsiblePerson = new ResponsiblePerson();
            _exportDate = new XmlDate(false);
        }
    }
}
