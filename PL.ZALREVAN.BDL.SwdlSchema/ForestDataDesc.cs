/*
 * Groups the descriptive values of a forest data set for XML serialization. Each property is typed
 * Object but serialized as a string element. Its getter and setter simply delegate to a wrapper
 * object created in the constructor, so any conversion or validation lives in those wrappers. The
 * ownership category is a code dictionary and is the only member released by Dispose.
 */
using PL.ZALREVAN.BDL.SwdlSchema.XmlTypes;
using PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Dictionaries;
using System;
using System.Xml.Serialization;
namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet
{
    /// <summary>
    /// Klasa przechowuje dane opisowe.
    /// </summary>
    [Serializable,
    XmlRoot(ElementName = "forestDataDesc")]
    public class ForestDataDesc : IDisposable
    {
        private XmlInt _inventYear;
        private XmlString _adressForest;
        private XmlString _inventExecutor;
        private OwnershipCategoryDic _ownershipCategory;
        private XmlDate _stateDate;

        /// <summary>
        /// Type = typeof(String) tells XmlSerializer to write and read this Object property as a
        /// string element.
        /// </summary>
        [XmlElement(ElementName = "inventYear", Type = typeof(String))]
        public Object InventYear
        {
            get
            {
                return _inventYear.Value;
            }
            set
            {
                _inventYear.Value = value;
            }
        }

        [XmlElement(ElementName = "adressForest", Type = typeof(String))]
        public Object AdressForest
        {
            get { return _adressForest.Value; }
            set
            {
                _adressForest.Value = value;
            }
        }

        [XmlElement(ElementName = "inventExecutor", Type = typeof(String))]
        public Object InventExecutor
        {
            get
            {
                return _inventExecutor.Value;
            }
            set
            {
                _inventExecutor.Value = value;
            }
        }

         [XmlElement(ElementName = "ownershipCategory", Type = typeof(String))]
        public Object OwnershipCategory
        {
            get { return _ownershipCategory.Value; }
            set
            {
                _ownershipCategory.Value = value;
            }
        }

        [XmlElement(ElementName = "stateDate", Type = typeof(String))]
        public Object StateDate
        {
            get
            {
                return _stateDate.Value;
            }
            set
            {
                _stateDate.Value = value;
            }
        }

        /// <summary>
        /// Every wrapper must exist before any property is touched, since the accessors dereference
        /// them directly; inventExecutor and ownershipCategory are created with true, the other
        /// three with false.
        /// </summary>
        public ForestDataDesc()
        {
            _inventYear = new XmlInt(false);
            _adressForest = new XmlString(false);
            _inventExecutor = new XmlString(true);
            _ownershipCategory = new OwnershipCategoryDic(true);
            _stateDate = new XmlDate(false);
        }

        /// <summary>
        /// Only the dictionary field is disposed, which clears its stored code and code list.
        /// </summary>
        public void Dispose()
        {
            if (!Utils.ObjectEqualNull(_ownershipCategory))
            {
                _ownershipCategory.Dispose();
            }
        }
    }   
}
