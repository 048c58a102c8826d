/*
 * Holds the settings of one export run: database path, unit and contact details, output path, a
 * database-kind flag, and EPSG code strings for three layers. It also holds the shapefile and DBF
 * handles of the subarea, trial area and Pnsw layers, together with the DBF column names that
 * carry their keys. Every member is a plain get/set property with no checks. The only behaviour is
 * Dispose, which closes whichever handles were assigned.
 */
using System;
using PL.ZALREVAN.BDL.ShapeLib;

namespace PL.ZALREVAN.BDL.SwdlExport
{
    public class DocumentData : IDisposable
    {
        private string dataBasePath;
        private string adressForest;
        private string unitName;
        private string unitAdress;
        private string position;
        private string phoneNumber;
        private string email;
        private string savePath;
        private string inventExecutor;

        /// <summary>
        /// Stored only; nothing in this class reads it.
        /// </summary>
        private bool isTaksatorPuDataBase;

        /// <summary>
        /// EPSG codes are kept as strings, one per layer. Nothing here parses or checks them, so an
        /// empty or malformed value passes through unchanged.
        /// </summary>
        private string epsgSubarea;
        private string epsgTrialArea;
        private string epsgPnsw;

        /// <summary>
        /// Once assigned, a handle is closed by Dispose whenever it is non-null, so a handle closed
        /// elsewhere must not stay assigned here.
        /// </summary>
        private SHPHandle shpSubareaHandle;
        private DBFHandle dbfSubareaHandle;
        private SHPHandle shpTrialAreaHandle;
        private DBFHandle dbfTrialAreaHandle;
        private SHPHandle shpPnswHandle;
        private DBFHandle dbfPnswHandle;

        /// <summary>
        /// These are the names of DBF columns holding keys: the arodes number for the subarea and
        /// Pnsw layers, the number and forest district for the trial area layer, and a number for
        /// the Pnsw layer.
        /// </summary>
        private string dbfSubareaArodesIntNumFieldName;
        private string dbfPnswArodesIntNumFieldName;
        private string dbfTrialAreaNumberFieldName;
        private string dbfTrialAreaForestDistrictFieldName;
        private string dbfPnswNumberFieldName;

        public string DataBasePath
        {
            get { return dataBasePath; }
            set { dataBasePath = value; }
        }

        public string AdressForest
        {
            get { return adressForest; }
            set { adressForest = value; }
        }

        public string UnitName
        {
            get { return unitName; }
            set { unitName = value; }
        }

        public string UnitAdress
        {
            get { return unitAdress; }
            set { unitAdress = value; }
        }

        public string Position
        {
            get { return position; }
            set { position = value; }
        }

        public string PhoneNumber
        {
            get { return phoneNumber; }
            set { phoneNumber = value; }
        }

        public string Email
        {
            get { return email; }
            set { email = value; }
        }

        public string SavePath
        {
            get { return savePath; }
            set { savePath = value; }
        }
        
        public string InventExecutor
        {
            get { return inventExecutor; }
            set { inventExecutor = value; }
        }

        public bool IsTaksatorPuDataBase
        {
            get { return isTaksatorPuDataBase; }
            set { isTaksatorPuDataBase = value; }
        }

        public string EpsgSubarea
        {
            get { return epsgSubarea; }
            set { epsgSubarea = value; }
        }

        public string EpsgTrialArea
        {
            get { return epsgTrialArea; }
            set { epsgTrialArea = value; }
        }

        public string EpsgPnsw
        {
            get { return epsgPnsw; }
            set { epsgPnsw = value; }
        }

        public SHPHandle ShpSubareaHandle
        {
            get { return shpSubareaHandle; }
            set { shpSubareaHandle = value; }
        }

        public DBFHandle DbfSubareaHandle
        {
            get { return dbfSubareaHandle; }
            set { dbfSubareaHandle = value; }
        }

        public SHPHandle ShpTrialAreaHandle
        {
            get { return shpTrialAreaHandle; }
            set { shpTrialAreaHandle = value; }
        }

        public DBFHandle DbfTrialAreaHandle
        {
            get { return dbfTrialAreaHandle; }
            set { dbfTrialAreaHandle = value; }
        }

        public SHPHandle ShpPnswHandle
        {
            get { return shpPnswHandle; }
            set { shpPnswHandle = value; }
        }

        public DBFHandle DbfPnswHandle
        {
            get { return dbfPnswHandle; }
            set { dbfPnswHandle = value; }
        }

        public string DbfSubareaArodesIntNumFieldName
        {
            get { return dbfSubareaArodesIntNumFieldName; }
            set { dbfSubareaArodesIntNumFieldName = value; }
        }

        public string DbfPnswArodesIntNumFieldName
        {
            get { return dbfPnswArodesIntNumFieldName; }
            set { dbfPnswArodesIntNumFieldName = value; }
        }

        public string DbfTrialAreaNumberFieldName
        {
            get { return dbfTrialAreaNumberFieldName; }
            set { dbfTrialAreaNumberFieldName = value; }
        }

        public string DbfTrialAreaForestDistrictFieldName
        {
            get { return dbfTrialAreaForestDistrictFieldName; }
            set { dbfTrialAreaForestDistrictFieldName = value; }
        }

        public string DbfPnswNumberFieldName
        {
            get { return dbfPnswNumberFieldName; }
            set { dbfPnswNumberFieldName = value; }
        }
        
        /// <summary>
        /// Uses a temporary GisShapeLib instance to close each non-null handle, all SHP handles
        /// before all DBF handles. Unassigned handles are skipped, so Dispose works when only some
        /// layers were opened.
        /// </summary>
        public void Dispose()
        {
            GisShapeLib shapeLibProxy = new GisShapeLib();

            if (shpSubareaHandle != null) shapeLibProxy.SHPClose(shpSubareaHandle);
            if (shpTrialAreaHandle != null) shapeLibProxy.SHPClose(shpTrialAreaHandle);
            if (shpPnswHandle != null) shapeLibProxy.SHPClose(shpPnswHandle);

            if (dbfSubareaHandle != null) shapeLibProxy.DBFClose(dbfSubareaHandle);
            if (dbfTrialAreaHandle != null) shapeLibProxy.DBFClose(dbfTrialAreaHandle);
            if (dbfPnswHandle != null) shapeLibProxy.DBFClose(dbfPnswHandle);

            shapeLibProxy = null;
        }
    }
}
