/*
 * Each instance makes sure the folder exists, fixes its connection string and runs Schema.sql
 * once, in its constructor. Every later call opens a fresh connection through Open and disposes it
 * before returning. Update and Insert put the dictionary's keys into the SQL text as column names
 * and bind its values as @p0, @p1 and so on through Execute, relying on Keys and Values of one
 * dictionary enumerating in the same order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Microsoft.Data.Sqlite;

namespace ActKey
{
    /// <summary>
    /// The SQLite database that the product and ActKey share. The file is named by the
    /// DataBase setting, and the tables of Schema.sql are created when missing.
    /// </summary>
    public class SqlLiteDataBase
    {
        private readonly string _connectionString;

        public SqlLiteDataBase()
        {
            // The folder of the database file is created first, so that opening the file below
            // finds its folder in place.
            new Request_Response_Webservice().Folder_Path();
            _connectionString = new SqliteConnectionStringBuilder { DataSource = Request_Response_Webservice.DataBaseFile() }.ToString();
            using (SqliteConnection connection = Open())
            using (SqliteCommand command = new SqliteCommand(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Schema.sql")), connection))
            {
                // The whole text of Schema.sql runs as one command each time an instance is built,
                // so its statements must succeed against tables that already exist.
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Returns an open connection that the caller owns and must dispose.
        /// </summary>
        private SqliteConnection Open()
        {
            SqliteConnection connection = new SqliteConnection(_connectionString);
            connection.Open();
            return connection;
        }

        /// <summary>
        /// Runs the statement and returns its rows; a statement without rows gives an empty table.
        /// </summary>
        public DataTable GetDataTable(string sql)
        {
            DataTable table = new DataTable();
            using (SqliteConnection connection = Open())
            using (SqliteCommand command = new SqliteCommand(sql, connection))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                // The columns come from the statement itself, so a query that matches no rows
                // still gives a table with its columns.
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    // Columns are typed object, so each value keeps the type the reader returns,
                    // such as long for an INTEGER; callers compare through Convert.ToString.
                    table.Columns.Add(reader.GetName(i), typeof(object));
                }
                while (reader.Read())
                {
                    object[] values = new object[reader.FieldCount];
                    reader.GetValues(values);
                    table.Rows.Add(values);
                }
            }
            return table;
        }

        /// <summary>
        /// The first column of the first row as text; "" when there is no row or it is NULL.
        /// </summary>
        public string ExecuteScalar(string sql)
        {
            using (SqliteConnection connection = Open())
            using (SqliteCommand command = new SqliteCommand(sql, connection))
            {
                return Convert.ToString(command.ExecuteScalar());
            }
        }

        public void Update(string table, Dictionary<string, string> values, string where)
        {
            List<string> columns = values.Keys.ToList();
            // Only the values are bound; table, column names and the where text go into the SQL as
            // written. For example, {PATH: x} with OPID='201' on ACINF gives "update ACINF set
            // PATH = @p0 where OPID='201'".
            Execute("update " + table + " set " + string.Join(", ", columns.Select((column, i) => column + " = @p" + i)) + " where " + where, values);
        }

        public void Insert(string table, Dictionary<string, string> values)
        {
            List<string> columns = values.Keys.ToList();
            // For example, {A: 1, B: 2} on T gives "insert into T (A, B) values (@p0, @p1)".
            Execute("insert into " + table + " (" + string.Join(", ", columns) + ") values (" + string.Join(", ", columns.Select((column, i) => "@p" + i)) + ")", values);
        }

        private void Execute(string sql, Dictionary<string, string> values)
        {
            using (SqliteConnection connection = Open())
            using (SqliteCommand command = new SqliteCommand(sql, connection))
            {
                int i = 0;
                foreach (string value in values.Values)
                {
                    // The counter follows the same order as the keys used to build the SQL, so @p0
                    // takes the first column's value; a null value is stored as SQL NULL.
                    command.Parameters.AddWithValue("@p" + i++, (object)value ?? DBNull.Value);
                }
                command.ExecuteNonQuery();
            }
        }
    }
}
