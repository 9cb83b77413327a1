using System.Collections.Generic;
using System.Data;
using ActKey;
using Xunit;

namespace ActKey.Tests
{
    public class SqlLiteDataBaseTests
    {
        private readonly SqlLiteDataBase db = TestData.DataBase(false);

        [Fact]
        public void ValuesWithQuotesGoThroughInsertAndUpdateUnchanged()
        {
            // Quotes pass unchanged because values are bound as parameters, not written into the
            // SQL text.
            db.Insert("ACINF", new Dictionary<string, string> { { "OPID", "201" }, { "EML", "o'neil@example.com" } });
            db.Update("ACINF", new Dictionary<string, string> { { "PWD", "it's \"mine\"" } }, "OPID='201'");

            DataTable rows = db.GetDataTable("select EML, PWD from ACINF where OPID='201'");
            Assert.Equal("o'neil@example.com", rows.Rows[0]["EML"]);
            Assert.Equal("it's \"mine\"", rows.Rows[0]["PWD"]);
        }

        [Fact]
        public void ExecuteScalarGivesEmptyForNoRowAndForNull()
        {
            db.Insert("ACINF", new Dictionary<string, string> { { "OPID", "201" } });

            // No matching row and a NULL SK2 both give "".
            Assert.Equal("", db.ExecuteScalar("SELECT  SK2 FROM ACINF where OPID ='999'"));
            Assert.Equal("", db.ExecuteScalar("SELECT  SK2 FROM ACINF where OPID ='201'"));
            // count(*) comes back as text, and "1" holds only if ACINF held no rows before the
            // insert.
            Assert.Equal("1", db.ExecuteScalar("select count(*) from ACINF"));
        }

        [Fact]
        public void BundleStatementsOfTheWindowsRefreshTheRowsOnASecondActivation()
        {
            // The window's two statements run twice, as on a second activation.
            foreach (string dwld in new[] { "https://example.com/a.exe", "https://example.com/b.exe" })
            {
                // "if not exists" makes the second create a no-op. With PID as primary key,
                // "insert or replace" swaps the first row for the second, leaving one row with the
                // later DWLD.
                db.GetDataTable("create table if not exists Bundle  (CODE varchar(250),PID varchar(250) PRIMARY KEY , OPID varchar(250), DWLD varchar(500))");
                db.GetDataTable("insert or replace into Bundle (CODE,PID,OPID,DWLD)" + "values('B1','11','201','" + dwld + "')");
            }

            DataTable rows = db.GetDataTable("select * from Bundle");
            Assert.Single(rows.Rows);
            Assert.Equal("https://example.com/b.exe", rows.Rows[0]["DWLD"]);
        }
    }
}
