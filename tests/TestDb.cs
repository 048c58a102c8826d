using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using TalvaVo.DBManager;

namespace TalvaVo.Tests
{
    /// <summary>
    /// A fresh PostgreSQL database for one test class, copied from talvavo_template (made by db/create.sh from
    /// db/schema.sql and db/data.sql), and the program's own manager opened on it. Dropped on Dispose.
    /// </summary>
    public sealed class TestDb : IDisposable
    {
        public const string ServerConnection = "Server=localhost;Port=5432;User Id=talvavo;Password=talvavo;Pooling=false;";
        static int counter;

        public string Name { get; }
        public string ConnectionString => ServerConnection + "Database=" + Name + ";";
        public DBMPostgresManager Manager { get; }

        public TestDb()
        {
            Name = "t_" + Process.GetCurrentProcess().Id + "_" + System.Threading.Interlocked.Increment(ref counter);
            Admin("DROP DATABASE IF EXISTS " + Name);
            Admin("CREATE DATABASE " + Name + " TEMPLATE talvavo_template");
            Manager = new DBMPostgresManager(ConnectionString);
            Manager.Connection.Open();
        }

        /// <summary>Runs a statement on the server's postgres database.</summary>
        public static void Admin(string sql)
        {
            using (var c = new Npgsql.NpgsqlConnection(ServerConnection + "Database=postgres;"))
            {
                c.Open();
                using (var cmd = new Npgsql.NpgsqlCommand(sql, c)) cmd.ExecuteNonQuery();
            }
        }

        public void Exec(string sql) => Manager.Connection.ExecuteNonQuery(sql);
        public object Scalar(string sql) => Manager.Connection.ExecuteScalar(sql);

        /// <summary>The rows of a query, each as its columns joined with '|' (NULL as empty).</summary>
        public List<string> Rows(string sql)
        {
            var rows = new List<string>();
            using (IDataReader r = Manager.Connection.ExecuteReader(sql))
                while (r.Read())
                {
                    var cells = new string[r.FieldCount];
                    for (int i = 0; i < r.FieldCount; i++)
                        cells[i] = r.IsDBNull(i) ? "" : Convert.ToString(r.GetValue(i), System.Globalization.CultureInfo.InvariantCulture);
                    rows.Add(string.Join("|", cells));
                }
            return rows;
        }

        public void Dispose()
        {
            Manager.Connection.Close();
            Manager.Dispose();
            Admin("DROP DATABASE IF EXISTS " + Name);
        }
    }
}
