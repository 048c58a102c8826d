/*
 * Stores the records of one entity in insertion order and finds them by object id or record id.
 * Each of the two id indexes is built on first use by scanning all records. It is kept until
 * freeIndexTable or clear discards it, and the next lookup then rebuilds it. findRecord and
 * findRecords pick the index from the relation's kind and return null for ids not found.
 */
using System;
using System.Collections.Generic;

namespace SwdeLib.Entities {
	public class SwdeDataTable {
		private string classCode;
		private SwdeEntity entity;
		private SwdeDataIndexTable objectIdIndexTable;
		private SwdeDataIndexTable recordIdIndexTable;
		private List<SwdeDataRecord> recordSet;

		public SwdeDataTable(string classCode, SwdeEntity entity) {
			this.classCode = classCode;
			this.entity = entity;
			this.objectIdIndexTable = null;
			this.recordIdIndexTable = null;
			this.recordSet = new List<SwdeDataRecord>();
		}

		/// <summary>
		/// Records added after an index has been built are not found through that index until
		/// freeIndexTable discards it.
		/// </summary>
		public void addRecord(SwdeDataRecord record) {
			recordSet.Add(record);
		}

		public void clear() {
			freeIndexTable(true, true);
			recordSet.Clear();
		}

		/// <summary>
		/// Either index can be dropped on its own. The lock on this is the same one the index
		/// builders take, so a drop does not interleave with a build.
		/// </summary>
		public void freeIndexTable(bool freeObjectIdIndexTable, bool freeRecordIdIndexTable) {
			lock (this) {
				if (freeObjectIdIndexTable) {
					objectIdIndexTable = null;
				}
				if (freeRecordIdIndexTable) {
					recordIdIndexTable = null;
				}
			}
		}

		public SwdeDataRecord findRecord(SwdeDataRelation relation, int relationIndex) {
			SwdeDataIndexTable indexTable = relation.isObjectId() ? getObjectIdIndexTable() : getRecordIdIndexTable();
			return indexTable.findRecord(relation.getId(relationIndex));
		}

		public SwdeDataRecord findRecordByObjectId(String objectId) {
			return getObjectIdIndexTable().findRecord(objectId);
		}

		public SwdeDataRecord findRecordByRecordId(String recordId) {
			return getRecordIdIndexTable().findRecord(recordId);
		}

		public SwdeDataRecord[] findRecords(SwdeDataRelation relation) {
			SwdeDataRecord[] results = new SwdeDataRecord[relation.getIdsCount()];
			// Result slot i corresponds to relation id i, and an unresolved id leaves null in its
			// slot.
			SwdeDataIndexTable indexTable = relation.isObjectId() ? getObjectIdIndexTable() : getRecordIdIndexTable();
			for (int i = 0; i < results.Length; i++) {
				results[i] = indexTable.findRecord(relation.getId(i));
			}
			return results;
		}

		public string getClassCode() {
			return classCode;
		}

		public SwdeEntity getEntity() {
			return entity;
		}

		public SwdeEntityType getEntityType() {
			return entity.getEntityType();
		}

		/// <summary>
		/// Double-checked lazy build. The outer test skips the lock once the index exists, and the
		/// inner test stops a second thread from rebuilding after it waited on the lock. The index
		/// is filled in a local and published only when complete.
		/// </summary>
		private SwdeDataIndexTable getObjectIdIndexTable() {
			if (objectIdIndexTable == null) {
				lock (this) {
					if (objectIdIndexTable == null) {
						SwdeDataIndexTable indexTable = new SwdeDataIndexTable(this);
						int count = recordSet.Count;
						for (int i = 0; i < count; i++) {
							string objectId = getRecord(i).getObjectId();
							// With duplicate object ids, addIndex keeps the first one, so the
							// lowest position wins.
							indexTable.addIndex(objectId, i);
						}
						objectIdIndexTable = indexTable;
					}
				}
			}
			return objectIdIndexTable;
		}

		/// <summary>
		/// Same scheme as the object-id index, keyed by record id instead.
		/// </summary>
		private SwdeDataIndexTable getRecordIdIndexTable() {
			if (recordIdIndexTable == null) {
				lock (this) {
					if (recordIdIndexTable == null) {
						SwdeDataIndexTable indexTable = new SwdeDataIndexTable(this);
						int count = recordSet.Count;
						for (int i = 0; i < count; i++) {
							string recordId = getRecord(i).getRecordId();
							indexTable.addIndex(recordId, i);
						}
						recordIdIndexTable = indexTable;
					}
				}
			}
			return recordIdIndexTable;
		}

		public SwdeDataRecord getRecord(int index) {
			return recordSet[index];
		}

		public int getRecordsCount() {
			return recordSet.Count;
		}

		public virtual string toString() {
			return string.Format("Tabela({0})", entity);
		}
	}
}
