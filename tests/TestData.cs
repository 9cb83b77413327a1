using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using ActKey;

namespace ActKey.Tests
{
    /// <summary>
    /// The test database and the argument-recording program.
    /// </summary>
    internal static class TestData
    {
        public static readonly string RecordArgs = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "record-args.sh");

        /// <summary>
        /// The database with no rows, and with a RONE and an ACINF row for OPID 201 when asked.
        /// </summary>
        public static SqlLiteDataBase DataBase(bool withProduct)
        {
            SqlLiteDataBase db = new SqlLiteDataBase();
            foreach (string table in new[] { "RONE", "ACINF", "MINFO" })
            {
                db.GetDataTable("delete from " + table);
            }
            db.GetDataTable("drop table if exists Bundle");
            if (withProduct)
            {
                db.Insert("RONE", new Dictionary<string, string> { { "OPID", "201" }, { "VER", "1.0" }, { "EML", "user@example.com" }, { "PWD", "secret" }, { "SK2", "-" }, { "AST", "1" } });
                db.Insert("ACINF", new Dictionary<string, string> { { "OPID", "201" }, { "CKID", "C1" }, { "PATH", RecordArgs }, { "ALGN", "A1" }, { "AST", "0" } });
            }
            File.Delete(RecordArgs + ".args");
            return db;
        }

        /// <summary>
        /// The arguments that record-args.sh was started with, or null when it did not run in time.
        /// </summary>
        public static string StartedWith(int milliseconds)
        {
            for (int waited = 0; waited < milliseconds; waited += 100)
            {
                if (File.Exists(RecordArgs + ".args"))
                {
                    Thread.Sleep(100);
                    return File.ReadAllText(RecordArgs + ".args").Trim();
                }
                Thread.Sleep(100);
            }
            return null;
        }
    }
}
