using System;
using System.Data;
using System.Data.OleDb;

namespace TalvaVo.DBManager
{
	/// <summary>
	/// Transakcja na połączeniu OLE DB.
	/// </summary>
	public class DBMOleDbTransaction : IDbTransaction
	{
		/// <summary>
		/// The owning connection subscribes to both events to release this transaction and clear
		/// its reference once it has finished.
		/// </summary>
		public event EventHandler CommitComplete;
		public event EventHandler RollbackComplete;

		private OleDbTransaction transaction;

		public DBMOleDbTransaction(OleDbTransaction transaction)
		{
			this.transaction = transaction;
		}

		/// <summary>
		/// Pobiera połączenie powiązane z transakcją.
		/// </summary>
		public IDbConnection Connection
		{
			get
			{
				return transaction.Connection;
			}
		}
		/// <summary>
		/// Pobiera poziom izolacji dla bieżącego połączenia.
		/// </summary>
		public IsolationLevel IsolationLevel
		{
			get
			{
				return transaction.IsolationLevel;
			}
		}

		/// <summary>
		/// Pobiera transakcję OLE DB.
		/// </summary>
		internal OleDbTransaction OleDbTransaction
		{
			get
			{
				return transaction;
			}
		}
		/// <summary>
		/// Zatwierdza transakcję.
		/// </summary>
		public void Commit()
		{			
			transaction.Commit();
			// The event fires only after Commit succeeds; if Commit throws, the owner keeps the
			// transaction.
			OnCommitComplete(new EventArgs());
		}

		/// <summary>
		/// Zwalnia wszystkie zasoby stosowane przez <see cref="DBMOleDbTransaction"/>.
		/// </summary>
		public void Dispose()
		{
			// Dispose can be called more than once; after the first call the wrapped transaction
			// is null, and Commit or Rollback will then throw.
			if (transaction != null)
			{
				transaction.Dispose();
				transaction = null;
			}
		}
		/// <summary>
		/// Wycofuje zmiany dokonane w danych używanych przez transakcję.
		/// </summary>
		public void Rollback()
		{
			transaction.Rollback();
			OnRollbackComplete(new EventArgs());
		}

		protected virtual void OnCommitComplete(EventArgs e)
		{
			if(CommitComplete != null)
			{
				CommitComplete(this,e);											
			}
		}

		protected virtual void OnRollbackComplete(EventArgs e)
		{
			if(RollbackComplete != null)
			{
				RollbackComplete(this,e);											
			}
		}
	}
}
