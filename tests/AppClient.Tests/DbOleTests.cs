/*
 * Creates a SQLite file in a new temp folder holding a goods table of five rows: ids 1 to 5, names
 * item1 to item5, price id × 1.5 and one day per id. It then runs DbOleCtrl against that file
 * through the connection string that DbOpt builds for DataBaseUseType.Access. The tests cover
 * whole and paged queries, stepping between records, single values, single statements, and lists
 * of statements that commit or roll back together. They also cover closing and reconnecting, and
 * how a failure returns null or false while setting ErrorMessage. The last test checks DbOpt's
 * connection strings, date literals and its table of database types.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Mono.Data.Sqlite;
using WinCtls;
using Xunit;

namespace AppClient.Tests
{
    /// <summary>
    /// DbOleCtrl against a SQLite file with five rows, opened through the Access connection string.
    /// </summary>
    public class DbOleTests : IDisposable
    {
        /// <summary>
        /// Ordered by id, so row positions, pages and neighbouring records are predictable.
        /// </summary>
        private const string AllRows = "select id, name, price, made from goods order by id";
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        private readonly string _file;
        private readonly DbOleCtrl _db;

        public DbOleTests()
        {
            Directory.CreateDirectory(_folder);
            _file = Path.Combine(_folder, "shop.db");
            // This plain connection string lets SQLite create the file the first time it opens.
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + _file))
            {
                connection.Open();
                using (SqliteCommand command = connection.CreateCommand())
                {
                    command.CommandText = "create table goods (id int, name text, price decimal, made datetime)";
                    command.ExecuteNonQuery();
                    command.CommandText = "insert into goods values (@id, @name, @price, @made)";
                    for (int id = 1; id <= 5; id++)
                    {
                        // AddWithValue appends to the collection, so the parameters are cleared
                        // before each row to avoid piling up a second set of the same names.
                        command.Parameters.Clear();
                        command.Parameters.AddWithValue("@id", id);
                        command.Parameters.AddWithValue("@name", "item" + id);
                        command.Parameters.AddWithValue("@price", id * 1.5m);
                        command.Parameters.AddWithValue("@made", new DateTime(2024, 1, id));
                        command.ExecuteNonQuery();
                    }
                }
            }
            // For DataBaseUseType.Access the built string keeps only the file and the password
            // (see the last test), so the user name here does not appear in it.
            _db = new DbOleCtrl(DbOpt.GetDBTypeString("", _file, "admin", "", DataBaseUseType.Access));
        }

        public void Dispose()
        {
            _db.Close();
            // Releases pooled SQLite connections that could keep the file open while the folder is
            // deleted.
            SqliteConnection.ClearAllPools();
            Directory.Delete(_folder, true);
        }

        private static int[] Ids(DataTable dt)
        {
            // Reads ids through Convert.ToInt32, so the helper works whatever integer type the
            // column comes back as.
            int[] ids = new int[dt.Rows.Count];
            for (int i = 0; i < ids.Length; i++)
                ids[i] = Convert.ToInt32(dt.Rows[i]["id"]);
            return ids;
        }

        [Fact]
        public void ExecSqlGivesTheRows()
        {
            DataTable dt = _db.ExecSql(AllRows);
            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, Ids(dt));
            Assert.Equal("item2", dt.Rows[1]["name"]);
            // Row 2's price is 2 × 1.5 = 3.
            Assert.Equal(3m, dt.Rows[1]["price"]);
            Assert.Equal(new DateTime(2024, 1, 2), dt.Rows[1]["made"]);
            // A single query's table is named dt1 and counts as one use. The state afterwards is
            // Working, unlike the Free state after a statement.
            Assert.Equal("dt1", dt.TableName);
            Assert.Equal(1, _db.UseTimes);
            Assert.Equal(WorkStat.Working, _db.WorkState);
            Assert.Equal("", _db.ErrorMessage);

            // The true flag puts a SelectBox column first, filled with F, so the query's own
            // columns start at index 1.
            dt = _db.ExecSql(AllRows, true);
            Assert.Equal("SelectBox", dt.Columns[0].ColumnName);
            Assert.Equal("F", dt.Rows[0][0]);
            Assert.Equal(1, dt.Rows[0][1]);

            // The second flag inserts RowID after SelectBox, counting from 0, so the fifth row has
            // RowID 4 and id 5.
            dt = _db.ExecSql(AllRows, true, true);
            Assert.Equal(new[] { "SelectBox", "RowID", "id" }, new[] { dt.Columns[0].ColumnName, dt.Columns[1].ColumnName, dt.Columns[2].ColumnName });
            Assert.Equal(0, dt.Rows[0]["RowID"]);
            Assert.Equal(4, dt.Rows[4]["RowID"]);
            Assert.Equal(5, dt.Rows[4]["id"]);
        }

        [Fact]
        public void PagedExecSqlGivesOnePageAndTheTotals()
        {
            int pages = 0, rows = 0;
            // Page 2 with two rows per page over five rows gives ids 3 and 4. Through ref it
            // returns pages = ceiling(5 / 2) = 3 and rows = 5.
            DataTable dt = _db.ExecSql(AllRows, 2, 2, ref pages, ref rows);
            Assert.Equal(new[] { 3, 4 }, Ids(dt));
            Assert.Equal(3, pages);
            Assert.Equal(5, rows);

            // Page 3 holds only id 5, and the select flag adds SelectBox here just as it does in
            // ExecSql.
            dt = _db.ExecSql(AllRows, true, 3, 2, ref pages, ref rows);
            Assert.Equal(new[] { 5 }, Ids(dt));
            Assert.Equal("F", dt.Rows[0]["SelectBox"]);
            // A page past the end gives an empty table, not null.
            Assert.Empty(_db.ExecSql(AllRows, 4, 2, ref pages, ref rows).Rows);
            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, Ids(_db.ExecSql(AllRows, 1, 5, ref pages, ref rows)));
            Assert.Equal(1, pages);
            // A page size of 0 or a page number of 0 gives null instead of a table.
            Assert.Null(_db.ExecSql(AllRows, 1, 0, ref pages, ref rows));
            Assert.Null(_db.ExecSql(AllRows, 0, 2, ref pages, ref rows));
        }

        [Fact]
        public void RecordSteppingGivesTheNeighbouringRows()
        {
            Dictionary<string, string> three = new Dictionary<string, string> { { "id", "3" } };
            // Neighbours follow the query's order, and id 3 sits between ids 2 and 4.
            Assert.Equal(new[] { 2 }, Ids(_db.PrevRecord(AllRows, three)));
            Assert.Equal(new[] { 4 }, Ids(_db.NextRecord(AllRows, three)));
            // Stepping past either end, or from a key no row has, gives an empty table rather than
            // null.
            Assert.Empty(_db.PrevRecord(AllRows, new Dictionary<string, string> { { "id", "1" } }).Rows);
            Assert.Empty(_db.NextRecord(AllRows, new Dictionary<string, string> { { "id", "5" } }).Rows);
            Assert.Empty(_db.NextRecord(AllRows, new Dictionary<string, string> { { "id", "9" } }).Rows);
            // Every pair must match.
            Assert.Empty(_db.PrevRecord(AllRows, new Dictionary<string, string> { { "id", "3" }, { "name", "item2" } }).Rows);
            // FirstRecord and LastRecord give one row each, the ends of the ordered query.
            Assert.Equal(new[] { 1 }, Ids(_db.FirstRecord(AllRows)));
            Assert.Equal(new[] { 5 }, Ids(_db.LastRecord(AllRows)));

            // A key naming a column that does not exist is an error, giving null and a message. An
            // unmatched value only gives an empty table.
            Assert.Null(_db.PrevRecord(AllRows, new Dictionary<string, string> { { "nosuch", "3" } }));
            Assert.NotEqual("", _db.ErrorMessage);
        }

        [Fact]
        public void OneExecSqlGivesTheFirstValue()
        {
            // Returns the first column of the first row as text.
            Assert.Equal("item1", _db.OneExecSql("select name from goods order by id"));
            string value = null;
            Assert.True(_db.OneExecSql("select count(*) from goods", ref value));
            // count(*) comes back as the string 5.
            Assert.Equal("5", value);

            // With no row the result is an empty string. The ref form returns false and also sets
            // value to empty, replacing the null it held.
            Assert.Equal("", _db.OneExecSql("select name from goods where id = 9"));
            Assert.False(_db.OneExecSql("select name from goods where id = 9", ref value));
            Assert.Equal("", value);
        }

        [Fact]
        public void StatementsChangeRowsAndAListCommitsOrRollsBackWhole()
        {
            Assert.True(_db.NoExecSql("update goods set name = 'renamed' where id = 1"));
            // After a statement the controller is Free again.
            Assert.Equal(WorkStat.Free, _db.WorkState);
            Assert.Equal("renamed", _db.OneExecSql("select name from goods where id = 1"));

            List<string> list = new List<string> { "delete from goods where id = 1", "update goods set name = 'x' where id = 2" };
            Assert.True(_db.NoExecSqlList(list));
            // A list that succeeds commits and also empties the caller's list. Deleting id 1
            // leaves four rows.
            Assert.Empty(list);
            Assert.Equal("4", _db.OneExecSql("select count(*) from goods"));

            list = new List<string> { "delete from goods where id = 2", "delete from nosuch" };
            Assert.False(_db.NoExecSqlList(list));
            // The second statement fails, so the whole list rolls back: id 2 survives and the
            // count stays at 4. The message names the failing statement, and the list is emptied
            // even on failure.
            Assert.Contains("delete from nosuch", _db.ErrorMessage);
            Assert.Empty(list);
            Assert.Equal("4", _db.OneExecSql("select count(*) from goods"));
            // An empty list counts as a failure.
            Assert.False(_db.NoExecSqlList(new List<string>()));

            DataSet ds = _db.ExecSqlList(new List<string> { "select id from goods where id = 3", AllRows });
            // ExecSqlList names its tables from dt0, whereas ExecSql's single table is dt1.
            Assert.Equal(new[] { "dt0", "dt1" }, new[] { ds.Tables[0].TableName, ds.Tables[1].TableName });
            Assert.Equal(new[] { 3 }, Ids(ds.Tables[0]));
            // The second query sees the four rows left after the committed delete.
            Assert.Equal(4, ds.Tables[1].Rows.Count);
            Assert.Equal(2, _db.UseTimes);
        }

        [Fact]
        public void CloseThenReconnectWorksAgain()
        {
            Assert.NotNull(_db.ExecSql(AllRows));
            _db.Close();
            // Close returns the controller to Initialize, and ReSqlConnect reopens it and leaves
            // it Free.
            Assert.Equal(WorkStat.Initialize, _db.WorkState);
            Assert.True(_db.ReSqlConnect());
            Assert.Equal(WorkStat.Free, _db.WorkState);
            Assert.Equal(5, _db.ExecSql(AllRows).Rows.Count);

            // A query after Close connects again by itself.
            _db.Close();
            Assert.Equal(5, _db.ExecSql(AllRows).Rows.Count);
        }

        [Fact]
        public void FailuresGiveNullOrFalseWithTheReason()
        {
            Assert.Null(_db.ExecSql("select nothing from nowhere"));
            // A failed query gives null and a failed statement gives false, each with a non-empty
            // ErrorMessage.
            Assert.NotEqual("", _db.ErrorMessage);
            Assert.False(_db.NoExecSql("update nowhere set a = 1"));
            Assert.NotEqual("", _db.ErrorMessage);

            string missing = Path.Combine(_folder, "nosuchfolder", "shop.db");
            // The folder in this path does not exist, so this controller cannot open its database.
            DbOleCtrl lost = new DbOleCtrl(DbOpt.GetDBTypeString("", missing, "", "", DataBaseUseType.Access));
            Assert.Null(lost.ExecSql(AllRows));
            Assert.NotEqual("", lost.ErrorMessage);
            // A failed connect leaves the state at Initialize.
            Assert.Equal(WorkStat.Initialize, lost.WorkState);
            Assert.False(lost.NoExecSql("delete from goods"));
            string value = "old";
            Assert.False(lost.OneExecSql("select 1", ref value));
            // The ref form clears value even when it cannot connect.
            Assert.Equal("", value);

            // Once the database can be reached, the same instance connects.
            Directory.CreateDirectory(Path.GetDirectoryName(missing));
            File.Copy(_file, missing);
            // The copied file carries the five rows, and the same instance now connects without a
            // reconnect call.
            Assert.Equal(5, lost.ExecSql(AllRows).Rows.Count);
            lost.Close();

            // A list with a failing query gives null, like ExecSql.
            Assert.Null(_db.ExecSqlList(new List<string> { AllRows, "select nothing from nowhere" }));
            Assert.NotEqual("", _db.ErrorMessage);
        }

        [Fact]
        public void DbOptBuildsConnectionStringsAndDateLiterals()
        {
            // SQLServer uses all four arguments: server, catalog, user and password.
            Assert.Equal("Data Source=db1;Initial Catalog=shop;User ID=sa;Password=pw;",
                DbOpt.GetDBTypeString("db1", "shop", "sa", "pw", DataBaseUseType.SQLServer));
            // Access keeps only the file as Data Source plus the password, and drops the server
            // and user.
            Assert.Equal("provider=Microsoft.Jet.OLEDB.4.0;Data Source=shop.mdb;Password=pw;Persist Security Info=False;",
                DbOpt.GetDBTypeString("db1", "shop.mdb", "sa", "pw", DataBaseUseType.Access));
            // Oracle uses the second argument as Data Source and drops the first.
            Assert.Equal("Data Source=orcl;User ID =scott;Password=pw;Persist Security Info=true",
                DbOpt.GetDBTypeString("db1", "orcl", "scott", "pw", DataBaseUseType.Oracle));

            // Oracle wraps the text in to_date with a fixed format, while the other types quote it
            // as it stands.
            Assert.Equal("to_date('2024-01-02 03:04:05','YYYY-MM-DD HH24:MI:SS')", DbOpt.GetDateString("2024-01-02 03:04:05", DataBaseUseType.Oracle));
            Assert.Equal("'2024-01-02'", DbOpt.GetDateString("2024-01-02", DataBaseUseType.Access));
            // An empty value gives NULL, and a single quote inside the text is doubled.
            Assert.Equal("NULL", DbOpt.GetDateString("", DataBaseUseType.SQLServer));
            Assert.Equal("'ab''c'", DbOpt.GetDateString("ab'c", DataBaseUseType.SQLServer));

            Dictionary<DataBaseUseType, string> keys = DbOpt.IniDBConnecting();
            // One entry per database type, in this order, each with an empty value.
            Assert.Equal("SQLServer,Access,Oracle", string.Join(",", keys.Keys));
            Assert.All(keys.Values, v => Assert.Equal("", v));
        }
    }
}
