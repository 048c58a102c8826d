/*
 * Top-level swdl document holding a header and a forest data set, both created by the constructor.
 * Serialize writes the whole object graph to a file through XmlSerializer and maps the GML
 * namespace to the gml prefix. Dispose releases only the forest data set.
 */
namespace PL.ZALREVAN.BDL.SwdlSchema
{
    using System;
    using System.Text;
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.Serialization;
    using PL.ZALREVAN.BDL.SwdlSchema;
    using PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet;
    using PL.ZALREVAN.BDL.SwdlSchema.SwdlHeader;

    /// <summary>
    /// Reprezentuje element "swdl"
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "swdl", Namespace = "http://www.zalrevan.pl/swdl/3")]
    public class SwdlDocument : IDisposable
    {
        private Header _header;
        private ForestDataSet.ForestDataSet _forestDataSet;

        /// <summary>
        /// Element header.
        /// </summary>
        [XmlElement(ElementName = "header")]
        public Header Header
        {
            get
            {
                return _header;
            }
            set
            {
                _header = value;
            }
        }

        /// <summary>
        /// Element forestDataSet.
        /// </summary>
        [XmlElement(ElementName = "forestDataSet")]
        public ForestDataSet.ForestDataSet ForestDataSet
        {
            get
            {
                return _forestDataSet;
            }
            set
            {
                _forestDataSet = value;
            }
        }

        /// <summary>
        /// Konstruktor domyślny.
        /// </summary>
        public SwdlDocument()
        {
            _header = new Header();
            _forestDataSet = new ForestDataSet.ForestDataSet();
        }
        public void Dispose()
        {
            // A second call finds null and does nothing; the header reference is left as it is.
            if (_forestDataSet != null)
            {
                _forestDataSet.Dispose();
                _forestDataSet = null;
            }
        }

        /// <summary>
        /// Metoda serializuje strukturę obiektu do postaci xml
        /// </summary>
        /// <param name="path">Ścieżka dostępu do pliku</param>
        public void Serialize(string path)
        {
            // Declaring the prefix makes elements in the GML namespace appear as gml: instead of
            // under a generated prefix.
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            ns.Add("gml", @"http://www.opengis.net/gml");
            // Built from the runtime type, so a derived class is serialized with its own members
            // as well.
            XmlSerializer serializer = new XmlSerializer(this.GetType());
            // The writer creates or overwrites the file at path, encodes it as UTF-8, and is
            // closed by using even if Serialize throws.
            using (var writer = new System.Xml.XmlTextWriter(path, System.Text.Encoding.UTF8))
            {
                // Indentation only changes the layout of the file, not its content.
                writer.Formatting = System.Xml.Formatting.Indented;
                serializer.Serialize(writer, this, ns);
            }
        }
    }
}
