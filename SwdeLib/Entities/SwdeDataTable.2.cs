/*
 * Stores the records of one entity class in load order and answers lookups by object id or by
 * record id. Each id index is built on first use from the records present at that moment. It is
 * kept until freeIndexTable or clear drops it, and the next lookup then rebuilds it. Lookups
 * driven by a SwdeDataRelation choose the index by the relation's isObjectId flag, and they give
 * null for ids with no record.
 */
using System.Collections.Generic;

namespace SwdeLib.Entities
{
    public class SwdeDataTable
    {
        private string classCode;

        private SwdeEntity entity;

        private SwdeDataIndexTable objectIdIndexTable;

        private SwdeDataIndexTable recordIdIndexTable;

        private List<SwdeDataRecord> recordSet;

        public SwdeDataTable(string classCode, SwdeEntity entity)
        {
            this.classCode = classCode;
            this.entity = entity;
            objectIdIndexTable = null;
            recordIdIndexTable = null;
            recordSet = new List<SwdeDataRecord>();
        }

        /// <summary>
        /// Adding a record does not update an index that already exists. Call freeIndexTable
        /// afterwards so the next lookup sees the new record.
        /// </summary>
        public void addRecord(SwdeDataRecord record)
        {
            recordSet.Add(record);
        }

        public void clear()
        {
            freeIndexTable(true, true);
            recordSet.Clear();
        }

        /// <summary>
        /// Takes the same lock as the index builders, so freeing cannot interleave with a build.
        /// Either index can be kept while the other is dropped.
        /// </summary>
        public void freeIndexTable(bool freeObjectIdIndexTable,
                                   bool freeRecordIdIndexTable)
        {
            lock (this)
            {
                if (freeObjectIdIndexTable)
                {
                    objectIdIndexTable = null;
                }

                if (freeRecordIdIndexTable)
                {
                    recordIdIndexTable = null;
                }
            }
        }

        /// <summary>
        /// If the relation's isObjectId is true, the id at relationIndex is looked up in the object
        /// id index; otherwise it is looked up in the record id index. A missing id gives null.
        /// </summary>
        public SwdeDataRecord findRecord(SwdeDataRelation relation, int relationIndex)
        {
            SwdeDataIndexTable indexTable = relation.isObjectId() ? getObjectIdIndexTable() : getRecordIdIndexTable();
            return indexTable.findRecord(relation.getId(relationIndex));
        }

        public SwdeDataRecord findRecordByObjectId(string objectId)
        {
            return getObjectIdIndexTable().findRecord(objectId);
        }

        public SwdeDataRecord findRecordByRecordId(string recordId)
        {
            return getRecordIdIndexTable().findRecord(recordId);
        }

        /// <summary>
        /// The array has one slot per relation id, in the same order. A slot holds null wherever an
        /// id has no record, so callers must check each element.
        /// </summary>
        public SwdeDataRecord[] findRecords(SwdeDataRelation relation)
        {
            SwdeDataRecord[] records = new SwdeDataRecord[relation.getIdsCount()];
            SwdeDataIndexTable indexTable = relation.isObjectId() ? getObjectIdIndexTable() : getRecordIdIndexTable();
            for (int i = 0; i < records.Length; i++)
            {
                records[i] = indexTable.findRecord(relation.getId(i));
            }

            return records;
        }

        public string getClassCode()
        {
            return classCode;
        }

        public SwdeEntity getEntity()
        {
            return entity;
        }

        public SwdeEntityType getEntityType()
        {
            return entity.getEntityType();
        }

        /// <summary>
        /// Uses double-checked locking. The outer null test skips the lock once the index exists.
        /// The inner test stops a thread that waited on the lock from building the index a second
        /// time.
        /// </summary>
        private SwdeDataIndexTable getObjectIdIndexTable()
        {
            if (objectIdIndexTable == null)
            {
                lock (this)
                {
                    if (objectIdIndexTable == null)
                    {
                        objectIdIndexTable = new SwdeDataIndexTable(this);
                        int size = recordSet.Count;
                        for (int i = 0; i < size; i++)
                        {
                            string objectId = getRecord(i).getObjectId();
                            objectIdIndexTable.addIndex(objectId, i);
                        }
                    }
                }
            }

            return objectIdIndexTable;
        }

        /// <summary>
        /// Built the same way as the object id index, but keyed by each record's record id.
        /// </summary>
        private SwdeDataIndexTable getRecordIdIndexTable()
        {
            if (recordIdIndexTable == null)
            {
                lock (this)
                {
                    if (recordIdIndexTable == null)
                    {
                        recordIdIndexTable = new SwdeDataIndexTable(this);
                        int size = recordSet.Count;
                        for (int i = 0; i < size; i++)
                        {
                            string recordId = getRecord(i).getRecordId();
                            recordIdIndexTable.addIndex(recordId, i);
                        }
                    }
                }
            }

            return recordIdIndexTable;
        }

        public SwdeDataRecord getRecord(int index)
        {
            return recordSet[index];
        }

        public int getRecordsCount()
        {
            return recordSet.Count;
        }

        public virtual string toString()
        {
            return string.Format("Tabela({0})", entity);
        }
    }
}
