using System;
using System.Data;
using Npgsql;

namespace TalvaVo.DBManager
{
    /// <summary>
    /// Transaction for PostgreSQL.
    /// </summary>
    public class DBMPostgresTransaction: IDbTransaction
    {
        /// <summary>
        /// Initializes the DBMPostgresTransaction class.
        /// </summary>
        /// <param name="transaction">The transaction associated with this DBMPostgresTransaction class.</param>
        public DBMPostgresTransaction(NpgsqlTransaction transaction)
        {
            this.transaction = transaction;
        }

        /// <summary>
        /// The database connection associated with this transaction. 
        /// </summary>
        public IDbConnection Connection
        {
            // Reads through to the wrapped transaction; after Dispose the field is null and this
            // throws NullReferenceException.
            get { return transaction.Connection; }
        }

        /// <summary>
        /// Gets the isolation level of the database transaction when it was created.
        /// </summary>
        public IsolationLevel IsolationLevel{
            get { return transaction.IsolationLevel; }
        }

        internal NpgsqlTransaction NpgsqlTransaction{
            get { return transaction; }
        }

        /// <summary>
        /// Commits the transaction.
        /// </summary>
        public void Commit()
        {
            // The event is raised only after a successful commit; if Commit throws, no
            // CommitComplete is raised.
            transaction.Commit();
            OnCommitComplete(new EventArgs());
        }

        /// <summary>
        /// Releases the resources of the transaction.
        /// </summary>
        public void Dispose()
		{
            // Safe to call twice: the second call finds the field already cleared.
            if (transaction != null)
            {
                transaction.Dispose();
                transaction = null;
            }
        }

        /// <summary>
        /// Aborts a transaction.
        /// </summary>
        public void Rollback()
        {
            // RollbackComplete is raised only when Rollback returns without throwing.
            transaction.Rollback();
            OnRollbackComplete(new EventArgs());
        }

        public event EventHandler CommitComplete{
            add { commitComplete += value; }
            remove { commitComplete -= value; }
        }

        public event EventHandler RollbackComplete{
            add { rollbackComplete += value; }
            remove { rollbackComplete -= value; }
        }

        /// <summary>
        /// Raised on the committing thread, synchronously, before Commit returns.
        /// </summary>
        protected virtual void OnCommitComplete(EventArgs e)
        {
            if (commitComplete != null)
                commitComplete(this, e);
        }

        protected virtual void OnRollbackComplete(EventArgs e)
        {
            if (rollbackComplete != null)
                rollbackComplete(this, e);
        }

        private NpgsqlTransaction transaction;
        private event EventHandler commitComplete;
        private event EventHandler rollbackComplete;
    }
}
