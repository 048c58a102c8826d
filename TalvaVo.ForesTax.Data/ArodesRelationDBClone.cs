/*
 * Copies one forest range's data from a source database into a destination database inside a
 * single destination transaction. The caller sets BaseManager (the source) and AdressForestPrefix,
 * then calls CloneForestRangeData with an open destination manager. That method first reads two
 * relation lists from the destination into in-memory tables. It then replaces F_ARODES, then
 * tables copied whole, then related tables, whose rows are selected by joining up a parent chain
 * to F_ARODES and filtering by the address prefix. Each row is read from the source, turned into
 * an INSERT with values formatted by the source manager, and run on the destination, while
 * CloneProgress reports each step.
 */
using System;
using System.ComponentModel;
using System.Data;

using TalvaVo.DBManager;
using TalvaVo.Events;
using TalvaVo.Logging;

namespace TalvaVo.ForesTax.Data
{
	public class ArodesRelationDBClone : Component
	{
		/// <summary>
		/// Padded with spaces so that join expressions and the range filter can be chained into one
		/// WHERE clause.
		/// </summary>
		private const string AND_OPERATOR = " AND ";

		private const string F_ARODES_TABLE_NAME = "F_ARODES";

		private static readonly string DELETE_ALL_FROM_TABLE_TEMPLATE =
			"DELETE FROM {0}";

		private static readonly string INSERT_INTO_F_ARODES_TEMPLATE =
			"INSERT INTO F_ARODES ({0})" + Environment.NewLine +
			"VALUES ({1})" + Environment.NewLine;

		private static readonly string INSERT_INTO_TABLE_TEMPLATE =
			"INSERT INTO {0} ({1})" + Environment.NewLine +
			"VALUES ({2})" + Environment.NewLine;

		/// <summary>
		/// Both relation queries run against the destination connection, not the source, in
		/// RefreshByDstConnection.
		/// </summary>
		private static readonly string SELECT_ALL_FROM_V_ARODES_TABLE_RELATION =
			"SELECT *" + Environment.NewLine +
			"FROM V_ARODES_TABLE_RELATION" + Environment.NewLine +
			"ORDER BY RELATION_ORDER" + Environment.NewLine;

		private static readonly string SELECT_ALL_FROM_V_COPY_FULL_TABLE_RELATION =
			"SELECT *" + Environment.NewLine +
			"FROM V_COPY_FULL_TABLE_RELATION" + Environment.NewLine +
			"ORDER BY RELATION_ORDER" + Environment.NewLine;
			

		/// <summary>
		/// {0}.* keeps only the target table's columns even when {1} lists several joined tables,
		/// so the column list matches the table being inserted into.
		/// </summary>
		private static readonly string SELECT_ALL_FROM_TABLE_TEMPLATE =
			"SELECT {0}.*" + Environment.NewLine +
			"FROM {1}" + Environment.NewLine +
			"WHERE {2}" + Environment.NewLine;

		/// <summary>
		/// {0} fills both SELECT and GROUP BY; with every column of the table listed, grouping
		/// collapses duplicate rows produced by the joins into one each.
		/// </summary>
		private static readonly string SELECT_ALL_FROM_TABLE_GROUP_BY_TEMPLATE =
			"SELECT {0}" + Environment.NewLine +
			"FROM {1}" + Environment.NewLine +
			"WHERE {2}" + Environment.NewLine +
			"GROUP BY {0}" + Environment.NewLine;
			
		/// <summary>
		/// There is no WHERE, so every V_PARAMETER row gets the same value.
		/// </summary>
		private static readonly string UPDATE_FR_NR_V_PARAMETER_TEMPLATE =
			"UPDATE V_PARAMETER" + Environment.NewLine +
			"SET fr_nr={0}" + Environment.NewLine;

		private DataSet dSetArodesRelationDBClone;
		private DataTable dTabVArodesTableRelation;
		private DataColumn dataColumn1;
		private DataColumn dataColumn2;
		private DataColumn dataColumn3;
		private DataColumn dataColumn4;
		private DataColumn dataColumn5;
		private DataColumn dataColumn6;
		private DataColumn dataColumn7;
		private DataColumn dataColumn8;
		private DataTable dTabVCopyFullTableRelation;
		/// <summary>
		/// The two copy views keep only rows with RELATION_ORDER &gt;= 1, while
		/// dViewOrderByTableName keeps all rows, so a row below 1 is never copied itself but can
		/// still serve as a parent link.
		/// </summary>
		private DataView dViewOrderByRelationToCopy;
		private DataView dViewFullOrderByRelationToCopy;
		/// <summary>
		/// Sorted by TABLE_NAME so that FindRows can look up a table by name while
		/// CreateAndFillTable walks parents.
		/// </summary>
		private DataView dViewOrderByTableName;
		/// <summary>
		/// Unfiltered; used only to test whether any relation rows were loaded.
		/// </summary>
		private DataView dViewOrderByRelationOrder;

		/// <summary>
		/// Source database manager: reads, value formatting and column lookups all go through it.
		/// </summary>
		private IDBMBaseManager baseManager;

		/// <summary>
		/// These three fields are set together by the AdressForestPrefix setter and stay empty
		/// until it runs; an empty prefix makes CloneForestRangeData throw.
		/// </summary>
		private string adressForestPrefix;

		private string frNr;

		private string whereArodesExpr;

		#region Constructors

		public ArodesRelationDBClone(IContainer container) : this()
		{
			// Registering lets the container dispose this component.
			container.Add(this);
		}

		public ArodesRelationDBClone()
		{
			InitializeComponent();
			
			this.adressForestPrefix = string.Empty;
			this.baseManager = null;
			this.frNr = string.Empty;
			this.whereArodesExpr = string.Empty;
		}

		#endregion

		#region Properties

		public string AdressForestPrefix
		{
			set
			{
				if (value == null)
					throw new ArgumentNullException();
				value = value.Trim();
				// A trimmed value under ten characters is rejected because Substring(8,2) and
				// Substring(0,10) below need at least ten.
				if (value.Length < 10)
					throw new ArgumentException("Szablon adresu leśnego powinien zawierać kod leśnictwa!");
				
				// Example: trimmed "ABCDEFGHIJ" gives frNr "IJ" and the filter
				// F_ARODES.ADRESS_FOREST LIKE 'ABCDEFGHIJ-%'; characters past the tenth stay in
				// the property but never reach the filter, and single quotes are doubled so the
				// prefix stays inside the SQL literal.
				if (this.adressForestPrefix != value)
				{	
					this.adressForestPrefix = value;
					this.frNr = this.adressForestPrefix.Substring(8,2);
					this.whereArodesExpr =
						string.Format("F_ARODES.ADRESS_FOREST LIKE '{0}-%'",
									  this.adressForestPrefix.Substring(0, 10).Replace("'", "''"));
				}
			}
			get
			{
				return this.adressForestPrefix;
			}
		}

		public IDBMBaseManager BaseManager
		{
			set
			{
				// There is no null check here; a null manager is rejected only when cloning
				// starts.
				if (this.baseManager != value)
				{
					this.baseManager = value;

				}
			}
			get
			{
				return this.baseManager;
			}
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Throws before changing anything unless both connections are open and a prefix is set.
		/// </summary>
		public void CloneForestRangeData(IDBMBaseManager dstBaseManager)
		{
			// sprawdzić dostepność połączeń (Open)
			if (this.baseManager == null ||
				this.baseManager.Connection.State != System.Data.ConnectionState.Open)
				throw new Exception("Brak otwartego połączenia ze źródłową bazą danych!");

			if (dstBaseManager == null ||
				dstBaseManager.Connection.State != System.Data.ConnectionState.Open)
				throw new Exception("Brak otwartego połączenia do docelowej bazy danych!");

			if (this.adressForestPrefix.Length == 0) 
				throw new Exception("Brak zdefiniowanego zakresu dla adresów leśnych!");

			IDBMConnection dstConnection = dstBaseManager.Connection;

			// Relation metadata comes from the destination and is cleared and reloaded on every
			// call.
			this.RefreshByDstConnection(dstConnection);
	
			// With no relation rows loaded, the method returns without touching the destination or
			// raising any progress event.
			if (this.dViewOrderByRelationOrder.Count > 0)
			{
				DataRowView viewRow;
				DataTable srcTable;
				string tableName;
				string fieldNmList;
				string fieldValList;
				string cmdText;

				// One step per whole table, one per related table, plus one. The F_ARODES step
				// does not advance the value, and success sets it straight to the maximum.
				// Example: 3 whole and 5 related tables give a maximum of 9.
				int progressMaxValue = this.dViewFullOrderByRelationToCopy.Count +
					this.dViewOrderByRelationToCopy.Count + 1;

				// The same args object is mutated and raised again for each step, so a handler
				// that keeps it sees later values.
				ProgressChangeEventArgs e = 
					new ProgressChangeEventArgs(progressMaxValue);

                IDbTransaction tran = dstConnection.BeginTransaction();
				try
				{
					e.ProgressValue = 0;
					e.ProgressInfo = "Kopiowanie danych tabeli 'F_ARODES'";
					this.OnCloneProgress(e);

					// 1. F_ARODES
                    cmdText = string.Format(DELETE_ALL_FROM_TABLE_TEMPLATE,
											F_ARODES_TABLE_NAME);
					// The destination's whole F_ARODES is emptied, not only the rows of this
					// range.
					dstConnection.ExecuteNonQuery(cmdText);

					tableName = F_ARODES_TABLE_NAME;
					srcTable = new DataTable(tableName);
					// Only the F_ARODES rows matching the forest-address prefix are copied, as
					// for the dependent tables, with the district and range rows above them,
					// whose tables are copied whole.
					this.baseManager.Connection.Fill(
						string.Format(SELECT_ALL_FROM_TABLE_TEMPLATE, F_ARODES_TABLE_NAME, F_ARODES_TABLE_NAME,
									  "(" + this.whereArodesExpr + " OR F_ARODES.ARODES_TYP_CD IN ('N-CTWO', 'OBRĘB'))"), srcTable);
					// Names come from the source table's columns in order, and
					// BuildInsertFieldValueList walks ItemArray in the same order, so names and
					// values pair up.
					fieldNmList = BuildFieldNameList(srcTable.Columns);
					for (int j = 0; j < srcTable.Rows.Count; j++)
					{
						fieldValList = this.BuildInsertFieldValueList(srcTable.Rows[j]);
						cmdText = string.Format(INSERT_INTO_F_ARODES_TEMPLATE, fieldNmList, fieldValList);
						try
						{
							dstConnection.ExecuteNonQuery(cmdText);
						}
						catch (Exception ex)
						{
							Logger.Error("CloneInto(...)", ex);
							// j is the zero-based row index in the filled source table; the error
							// is logged and kept as the inner exception.
							throw new Exception(
								string.Format("Wystąpił błąd przy próbie dodania {0} rekordu do tabeli 'F_ARODES'!", j),
								ex);
						}
					}


					for (int j = 0; j < this.dViewFullOrderByRelationToCopy.Count; j++)
					{
						viewRow = this.dViewFullOrderByRelationToCopy[j];

						tableName = (string)viewRow[0];
						e.ProgressValue = e.ProgressValue;
						e.ProgressInfo = string.Format("Kopiowanie całej tabeli '{0}'", tableName);
						this.OnCloneProgress(e);

						// A DBNull parent makes CreateAndFillTable read the whole source table.
						srcTable =
							this.CreateAndFillTable(tableName,
							DBNull.Value, DBNull.Value, false);
						fieldNmList = BuildFieldNameList(srcTable.Columns);
						// Each whole table is deleted just before its own refill, in
						// RELATION_ORDER.
						cmdText = string.Format(DELETE_ALL_FROM_TABLE_TEMPLATE, tableName);
						dstConnection.ExecuteNonQuery(cmdText);
						for (int i = 0; i < srcTable.Rows.Count; i++)
						{
							fieldValList = this.BuildInsertFieldValueList(srcTable.Rows[i]);

							cmdText = string.Format(INSERT_INTO_TABLE_TEMPLATE, tableName, fieldNmList, fieldValList);
							try
							{
								dstConnection.ExecuteNonQuery(cmdText);
							}
							catch (Exception ex)
							{
								Logger.Error("CloneInto(...)", ex);
								throw new Exception(
									string.Format("Wystąpił błąd podczas próby dodania {0} rekordu do tabeli '{1}'!",
									i, tableName), ex);
							}
						}

						e.ProgressValue = e.ProgressValue + 1;
						e.ProgressInfo = string.Format("Kopiowanie całej tabeli '{0}'", tableName);
						this.OnCloneProgress(e);
					}

					e.ProgressValue = e.ProgressValue;
					e.ProgressInfo = "Czyszczenie tabel powiązanych z F_ARODES";
					this.OnCloneProgress(e);
					// czyszczenie tabel powiązanych
					for (int j = 0; j < this.dViewOrderByRelationToCopy.Count; j++)
					{
						tableName = (string)this.dViewOrderByRelationToCopy[j][0];
	
						cmdText = string.Format(DELETE_ALL_FROM_TABLE_TEMPLATE, tableName);
						dstConnection.ExecuteNonQuery(cmdText);
					}

					for (int j = 0; j < this.dViewOrderByRelationToCopy.Count; j++)
					{
						viewRow = this.dViewOrderByRelationToCopy[j];

						tableName = (string)viewRow[0];
						e.ProgressValue = e.ProgressValue;
						e.ProgressInfo = string.Format("Kopiowanie rekordów powiązanych '{0}'", tableName);
						this.OnCloneProgress(e);

						// viewRow holds the table name at 0, the parent table at 1, the join
						// expression at 2 and the self-group flag at 4; a flag of 1 selects the
						// GROUP BY query.
						srcTable = this.CreateAndFillTable(tableName,
							viewRow[1], viewRow[2], (int)viewRow[4] == 1);
						fieldNmList = BuildFieldNameList(srcTable.Columns);
						for (int i = 0; i < srcTable.Rows.Count; i++)
						{
							fieldValList = this.BuildInsertFieldValueList(srcTable.Rows[i]);
							
							cmdText = string.Format(INSERT_INTO_TABLE_TEMPLATE, tableName, fieldNmList, fieldValList);
							try
							{
								dstConnection.ExecuteNonQuery(cmdText);
							}
							catch (Exception ex)
							{
								Logger.Error("CloneInto(...)", ex);
								throw new Exception(
									string.Format("Wystąpił błąd podczas próby dodania {0} rekordu do tabeli '{1}'!",
									i, tableName), ex);
							}
						}

						e.ProgressValue = e.ProgressValue + 1;
						e.ProgressInfo = string.Format("Kopiowanie rekordów powiązanych '{0}'", tableName);
						this.OnCloneProgress(e);						
					}

					// wstawienie numeru nadleśnictwa
					cmdText = string.Format(UPDATE_FR_NR_V_PARAMETER_TEMPLATE, this.baseManager.StringToSql(this.frNr));
					try
					{
						dstConnection.ExecuteNonQuery(cmdText);
					}
					catch (Exception ex)
					{
						Logger.Error("CloneInto(...)", ex);
						throw new Exception("Numer leśnictwa nie został zaktualizowany: " + ex.Message, ex);
					}

					// Commit happens only after every delete, every insert and the parameter
					// update have succeeded.
					tran.Commit();

					e.ProgressValue = progressMaxValue;
					e.ProgressInfo = "Kopiowanie zakończone";
					this.OnCloneProgress(e);
				}
				catch (Exception)
				{
					// Any failure, including a wrapped insert error, rolls back the destination,
					// reports value 0 and rethrows the same exception.
					tran.Rollback();

					e.ProgressValue = 0;
					e.ProgressInfo = "Kopiowanie przerwane";
					this.OnCloneProgress(e);

					throw;
				}				
			}
		}

		private ProgressChangeEventHandler h;
			
		public event ProgressChangeEventHandler CloneProgress
		{
			// Synchronized locks the instance for add and remove, so concurrent subscriptions do
			// not lose handlers.
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add                
			{                   
				h += value;                
			}                
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove                 
			{                   
				h -= value;
			}        
		}

		protected virtual void OnCloneProgress(ProgressChangeEventArgs e)
		{
			// Handlers run synchronously on the thread doing the copy.
			if (h != null)
				h(this, e);
		}

		#endregion


		/// <summary>
		/// Defines the two metadata tables and four views by hand, so the column sets, sort orders
		/// and view filters are fixed here.
		/// </summary>
		private void InitializeComponent()
		{
			this.dSetArodesRelationDBClone = new DataSet();
			this.dTabVArodesTableRelation = new DataTable();
			this.dataColumn1 = new DataColumn();
			this.dataColumn2 = new DataColumn();
			this.dataColumn3 = new DataColumn();
			this.dataColumn4 = new DataColumn();
			this.dataColumn5 = new DataColumn();
			this.dViewOrderByTableName = new DataView();
			this.dViewOrderByRelationOrder = new DataView();
			this.dTabVCopyFullTableRelation = new DataTable();
			this.dataColumn6 = new DataColumn();
			this.dataColumn7 = new DataColumn();
			this.dataColumn8 = new DataColumn();
			this.dViewOrderByRelationToCopy = new DataView();
			this.dViewFullOrderByRelationToCopy = new DataView();
			((System.ComponentModel.ISupportInitialize)(this.dSetArodesRelationDBClone)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dTabVArodesTableRelation)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dViewOrderByTableName)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dViewOrderByRelationOrder)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dTabVCopyFullTableRelation)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dViewOrderByRelationToCopy)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dViewFullOrderByRelationToCopy)).BeginInit();
			// 
			// dSetArodesRelationDBClone
			// 
			this.dSetArodesRelationDBClone.DataSetName = "NewDataSet";
			this.dSetArodesRelationDBClone.Locale = new System.Globalization.CultureInfo("pl-PL");
			this.dSetArodesRelationDBClone.Tables.AddRange(new DataTable[] {
																			   this.dTabVArodesTableRelation,
																			   this.dTabVCopyFullTableRelation});
			// 
			// dTabVArodesTableRelation
			// 
			this.dTabVArodesTableRelation.Columns.AddRange(new DataColumn[] {
																				this.dataColumn1,
																				this.dataColumn2,
																				this.dataColumn3,
																				this.dataColumn4,
																				this.dataColumn5});
			this.dTabVArodesTableRelation.TableName = "V_ARODES_TABLE_RELATION";
			// 
			// dataColumn1
			// 
			this.dataColumn1.ColumnName = "TABLE_NAME";
			this.dataColumn1.MaxLength = 50;
			// 
			// dataColumn2
			// 
			this.dataColumn2.ColumnName = "PARENT_TABLE_NAME";
			this.dataColumn2.MaxLength = 50;
			// 
			// dataColumn3
			// 
			this.dataColumn3.ColumnName = "JOIN_EXPRESSION";
			this.dataColumn3.MaxLength = 255;
			// 
			// dataColumn4
			// 
			this.dataColumn4.ColumnName = "RELATION_ORDER";
			this.dataColumn4.DataType = typeof(int);
			// 
			// dataColumn5
			// 
			this.dataColumn5.ColumnName = "IS_SELF_GROUP";
			this.dataColumn5.DataType = typeof(int);
			// 
			// dViewOrderByTableName
			// 
			this.dViewOrderByTableName.AllowDelete = false;
			this.dViewOrderByTableName.AllowEdit = false;
			this.dViewOrderByTableName.AllowNew = false;
			this.dViewOrderByTableName.Sort = "TABLE_NAME";
			this.dViewOrderByTableName.Table = this.dTabVArodesTableRelation;
			// 
			// dViewOrderByRelationOrder
			// 
			this.dViewOrderByRelationOrder.AllowDelete = false;
			this.dViewOrderByRelationOrder.AllowEdit = false;
			this.dViewOrderByRelationOrder.AllowNew = false;
			this.dViewOrderByRelationOrder.Sort = "RELATION_ORDER";
			this.dViewOrderByRelationOrder.Table = this.dTabVArodesTableRelation;
			// 
			// dTabVCopyFullTableRelation
			// 
			this.dTabVCopyFullTableRelation.Columns.AddRange(new DataColumn[] {
																				  this.dataColumn6,
																				  this.dataColumn7,
																				  this.dataColumn8});
			this.dTabVCopyFullTableRelation.TableName = "V_COPY_FULL_TABLE_RELATION";
			// 
			// dataColumn6
			// 
			this.dataColumn6.ColumnName = "TABLE_NAME";
			this.dataColumn6.MaxLength = 50;
			// 
			// dataColumn7
			// 
			this.dataColumn7.ColumnName = "PARENT_TABLE_NAME";
			this.dataColumn7.MaxLength = 50;
			// 
			// dataColumn8
			// 
			this.dataColumn8.ColumnName = "RELATION_ORDER";
			this.dataColumn8.DataType = typeof(int);
			// 
			// dViewOrderByRelationToCopy
			// 
			this.dViewOrderByRelationToCopy.AllowDelete = false;
			this.dViewOrderByRelationToCopy.AllowEdit = false;
			this.dViewOrderByRelationToCopy.AllowNew = false;
			this.dViewOrderByRelationToCopy.RowFilter = "RELATION_ORDER>=1";
			this.dViewOrderByRelationToCopy.Sort = "RELATION_ORDER";
			this.dViewOrderByRelationToCopy.Table = this.dTabVArodesTableRelation;
			// 
			// dViewFullOrderByRelationToCopy
			// 
			this.dViewFullOrderByRelationToCopy.AllowDelete = false;
			this.dViewFullOrderByRelationToCopy.AllowEdit = false;
			this.dViewFullOrderByRelationToCopy.AllowNew = false;
			this.dViewFullOrderByRelationToCopy.RowFilter = "RELATION_ORDER>=1";
			this.dViewFullOrderByRelationToCopy.Sort = "RELATION_ORDER";
			this.dViewFullOrderByRelationToCopy.Table = this.dTabVCopyFullTableRelation;
			((System.ComponentModel.ISupportInitialize)(this.dSetArodesRelationDBClone)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dTabVArodesTableRelation)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dViewOrderByTableName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dViewOrderByRelationOrder)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dTabVCopyFullTableRelation)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dViewOrderByRelationToCopy)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dViewFullOrderByRelationToCopy)).EndInit();
		
		}

		#region Private methods

		/// <summary>
		/// Example: columns A, B, C give "A, B, C"; an empty collection gives an empty string.
		/// </summary>
		private static string BuildFieldNameList(DataColumnCollection columns)
		{
			string str = string.Empty;
			for (int j = 0; j < columns.Count; j++)
			{
				if (j > 0)
					str += ", ";
				str += columns[j].ColumnName;
			}
			return str;
		}

		/// <summary>
		/// Example: table T with columns A, B gives "T.A, T.B"; qualifying is needed because FROM
		/// also lists the parent tables.
		/// </summary>
		private static string BuildGroupedFieldNameList(string tableName, DataColumn[] columns)
		{
			string str = string.Empty;
			for (int j = 0; j < columns.Length; j++)
			{
				if (j > 0)
					str += ", ";
				str += tableName;
				str += ".";
				str += columns[j].ColumnName;
			}
			return str;
		}

		/// <summary>
		/// Each value is converted by the source manager's ValueToSql in column order and joined
		/// with commas.
		/// </summary>
		private string BuildInsertFieldValueList(DataRow row)
		{
			string str = string.Empty;
			object[] itemArray = row.ItemArray;
			for (int j = 0; j < itemArray.Length; j++)
			{
				if (j > 0)
					str += ", ";
				str += this.baseManager.ValueToSql(itemArray[j]);
			}
			return str;
		}

		/// <summary>
		/// Reads rows of tableName from the source into a new DataTable of that name; the relation
		/// arguments decide which rows.
		/// </summary>
		private DataTable CreateAndFillTable(string tableName,
			object parentTableName, object joinExpression, bool isSelfGroup)
		{
			DataTable tbl = new DataTable(tableName);

			// wyszkiwanie powiązanch tabel
			DataRowView[] rowsView;
			string commandText = string.Empty;
			if (parentTableName != DBNull.Value)
			{
				string whereExpr = string.Empty;
				
                string parentTblPath = tableName;
					
				// Example: A has parent B joined by "A.x=B.x", and B has parent F_ARODES joined by
				// "B.y=F_ARODES.y". This gives FROM "A, B, F_ARODES" and WHERE "A.x=B.x AND
				// B.y=F_ARODES.y", followed by the range filter.
				while (parentTableName != DBNull.Value)
				{
					parentTblPath += ", ";
					parentTblPath += (string)parentTableName;

					if (whereExpr.Length > 0)
						whereExpr += AND_OPERATOR;
					whereExpr += (string)joinExpression;

					// The walk stops at F_ARODES, or when the parent is not found exactly once
					// among the relation rows.
					if ((string)parentTableName != F_ARODES_TABLE_NAME)
					{
						rowsView = this.dViewOrderByTableName.FindRows(parentTableName);
						if (rowsView.Length == 1)
						{
							parentTableName = rowsView[0][1];
							joinExpression = rowsView[0][2];
						}
						else
						{
							parentTableName = DBNull.Value;
							joinExpression = DBNull.Value;
						}
					}
					else
					{
						parentTableName = DBNull.Value;
						joinExpression = DBNull.Value;
					}
				}
				
                // zakres leśnictwa
                if (whereArodesExpr.Length > 0)
                {
                    // The range filter is appended after all join expressions.
                    if (whereExpr.Length > 0)
                        whereExpr += AND_OPERATOR;
                    whereExpr += whereArodesExpr;
                }

				if (!isSelfGroup)
				{
					commandText = string.Format(SELECT_ALL_FROM_TABLE_TEMPLATE, tableName, parentTblPath, whereExpr);
				}
				else
				{
					// Column names come from the source table so that every column is both
					// selected and grouped.
					DataColumn[] prtnColumns = this.baseManager.Connection.GetColumns(tableName);
					string groupByFlds = BuildGroupedFieldNameList(tableName, prtnColumns);

					commandText = string.Format(SELECT_ALL_FROM_TABLE_GROUP_BY_TEMPLATE, groupByFlds, parentTblPath, whereExpr);
				}
			}
			else
			{
				// WHERE 1=1 reuses the shared template and reads the whole table.
				commandText = string.Format(SELECT_ALL_FROM_TABLE_TEMPLATE, tableName, tableName, "1=1");
			}

			if (commandText.Length > 0)
				this.baseManager.Connection.Fill(commandText, tbl);

			return tbl;
		}


		private void RefreshByDstConnection(IDBMConnection dstConnection)
		{
			// Rows are cleared first so repeated clones do not accumulate metadata; if the
			// destination is not open, both tables stay empty.
			this.dTabVCopyFullTableRelation.Rows.Clear();
			this.dTabVArodesTableRelation.Rows.Clear();

			if (dstConnection != null &&
				dstConnection.State == System.Data.ConnectionState.Open)
			{
				dstConnection.Fill(SELECT_ALL_FROM_V_COPY_FULL_TABLE_RELATION, dTabVCopyFullTableRelation);
				dstConnection.Fill(SELECT_ALL_FROM_V_ARODES_TABLE_RELATION, dTabVArodesTableRelation);
			}
		}

		#endregion
	}
}
