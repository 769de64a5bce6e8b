/*
 * Wraps one shared OLE DB connection so callers can run queries, scalar and update statements and
 * transactional batches without handling exceptions themselves. Every public operation first calls
 * SqlConnect, which creates a missing connection and opens it if needed. Reader rows are then
 * copied into a DataTable: GetDataSchema builds the columns, with optional SelectBox and RowID
 * columns in front, and WriteData fills each row. Failures are caught, their message is stored for
 * ErrorMessage, and null or false is returned, while the busy state, use counter and last-use time
 * are updated along the way. The static DbOpt helpers build connection strings and quoted date
 * literals for each supported database type.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Collections.Generic;

namespace WinCtls
{
    /// <summary>
    /// OLE数据库控制类
    /// </summary>
    [Serializable]
    public class DbOleCtrl : IDataBase
    {
        /// <summary>
        /// Used only when a connection object is created, so changing it through
        /// CurrentConnectString affects the next connection that SqlConnect or ReSqlConnect
        /// creates, but not an already created connection.
        /// </summary>
        string connectstring = "";
        /// <summary>
        /// The single connection every command in this class runs on; SqlConnect creates it lazily
        /// and ReSqlConnect replaces it.
        /// </summary>
        OleDbConnection sqlconn = null;
        /// <summary>
        /// Starts at Initialize, becomes Free once a connection opens and Working when a query or
        /// statement starts; NoExecSql and NoExecSqlList set it back to Free, and SetDBFree can
        /// force it.
        /// </summary>
        WorkStat ws = WorkStat.Initialize;
        /// <summary>
        /// Cleared to empty after each successful operation and set to the exception message on
        /// failure, so it describes only the most recent call.
        /// </summary>
        string sqlerr = "";
        /// <summary>
        /// SqlConnect resets this to zero on every call and each public operation then adds one, so
        /// after a single call it reads 1 and after ExecSqlList it reads 2.
        /// </summary>
        int usetime = 0;
        /// <summary>
        /// Refreshed on both success and failure, so it marks the last attempt rather than the last
        /// successful use.
        /// </summary>
        DateTime lasttime = DateTime.Now;
        /// <summary>
        /// Seconds allowed per command; copied onto each command when it is created.
        /// </summary>
        private int _CommandTimeout = 30;
        /// <summary>
        /// When false, GetDataSchema gives int, decimal and DateTime columns non-null default
        /// values.
        /// </summary>
        private bool _AllowNullValue = false;

        /// <summary>
        /// 构造函数
        /// </summary>
        public DbOleCtrl()
        {
            
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="ConnectString">数据库连接字符串</param>
        public DbOleCtrl(string ConnectString)
        {
            // The connection is not opened here; the first operation opens it through SqlConnect.
            this.connectstring = ConnectString;
        }

        /// <summary>
        /// 链接数据源
        /// </summary>
        /// <returns>链接是否成功</returns>
        public bool SqlConnect()
        {
            // Every call restarts the counter, so UseTimes counts only the operations since the
            // latest connect.
            usetime = 0;
            // The object is created when there is none (first call, after Close or a failed
            // connect) and reused otherwise, whatever the connection string is by then.
            if (sqlconn == null)
            {
                sqlconn = new OleDbConnection(this.connectstring);
            }
            try
            {
                // Opening only when the connection is not open lets every public method call this
                // before each command; an already open connection leaves the state unchanged.
                if (sqlconn.State != ConnectionState.Open)
                {
                    sqlconn.Open();
                    ws = WorkStat.Free;
                }
                sqlerr = "";
                lasttime = DateTime.Now;
                return true;
            }
            catch (Exception e)
            {
                // Callers see false and must read ErrorMessage for the reason; the state drops
                // back to Initialize, and the next call builds a new connection.
                this.ws = WorkStat.Initialize;
                this.sqlconn.Dispose();
                this.sqlconn = null;
                this.sqlerr = e.Message;
                this.lasttime = DateTime.Now;
                return false;
            }
        }
        /// <summary>
        /// 生成新的连接对象并链接数据源
        /// </summary>
        /// <returns>链接是否成功</returns>
        public bool ReSqlConnect()
        {
            try
            {
                this.ws = WorkStat.Initialize;
                this.usetime = 0;
                // The old connection, if any, is closed and a new one is built from the current
                // connection string, so a changed CurrentConnectString takes effect here.
                if (this.sqlconn != null) this.sqlconn.Close();
                this.sqlconn = new OleDbConnection(this.connectstring);
                this.sqlconn.Open();
                this.ws = WorkStat.Free;
                this.sqlerr = "";
                this.lasttime = DateTime.Now;
                return true;
            }
            catch (Exception e)
            {
                // Same failure handling as SqlConnect: Initialize state, message stored, false
                // returned.
                this.ws = WorkStat.Initialize;
                if (this.sqlconn != null) this.sqlconn.Dispose();
                this.sqlconn = null;
                this.sqlerr = e.Message;
                this.lasttime = DateTime.Now;
                return false;
            }
        }
        /// <summary>
        /// 执行SQL语句
        /// </summary>
        /// <param name="sqlstr">SQL语句</param>
        /// <returns>返回DataTable对象</returns>
        public DataTable ExecSql(string sqlstr)
        {
            // Equivalent to passing SelectBox false, so the table holds only the query's own
            // columns.
            return ExecSql(sqlstr, false);
        }
        /// <summary>
        /// 执行SQL语句
        /// </summary>
        /// <param name="sqlstr">SQL语句</param>
        /// <param name="SelectBox">是否添加勾选框列SelectBox</param>
        /// <returns>返回DataTable对象</returns>
        public DataTable ExecSql(string sqlstr, bool SelectBox)
        {
            // A failed connect returns null with the reason in ErrorMessage; Esql also returns
            // null when the query itself fails, so null alone does not say which step failed.
            if (!SqlConnect()) return null;
            ws = WorkStat.Working;
            // This overload never adds RowID; use the three-argument overload for row numbers.
            DataTable dt = Esql(sqlstr, SelectBox,false);
            this.usetime++;
            lasttime = DateTime.Now;
            return dt;
        }
        /// <summary>
        /// 执行SQL语句
        /// </summary>
        /// <param name="sqlstr">SQL语句</param>
        /// <param name="SelectBox">是否添加勾选框</param>
        /// <param name="AddXh">是否添加行号列RowID</param>
        /// <returns>返回DataTable对象</returns>
        public DataTable ExecSql(string sqlstr, bool SelectBox, bool AddXh)
        {
            if (!SqlConnect()) return null;
            ws = WorkStat.Working;
            // With both flags set, the columns are SelectBox, then RowID, then the query's columns
            // in reader order.
            DataTable dt = Esql(sqlstr, SelectBox, AddXh);
            this.usetime++;
            lasttime = DateTime.Now;
            return dt;
        }
        /// <summary>
        /// 分页查询
        /// </summary>
        /// <param name="sqlstr">SQL语句</param>
        /// <param name="CurrentPage">当前页码</param>
        /// <param name="PageSize">分页数据行数</param>
        /// <param name="TotalPageNum">总页数</param>
        /// <param name="TotalRowNum">总行数</param>
        /// <returns>返回DataTable对象</returns>
        public DataTable ExecSql(string sqlstr, int CurrentPage, int PageSize, ref int TotalPageNum, ref int TotalRowNum)
        {
            return ExecSql(sqlstr, false, CurrentPage, PageSize, ref TotalPageNum, ref TotalRowNum);
        }
        /// <summary>
        /// 执行SQL语句
        /// </summary>
        /// <param name="sqlstr">SQL语句</param>
        /// <param name="SelectBox">是否添加勾选框bool SelectBox</param>
        /// <param name="CurrentPage">当前页码</param>
        /// <param name="PageSize">分页数据行数</param>
        /// <param name="TotalPageNum">总页数</param>
        /// <param name="TotalRowNum">总行数</param>
        /// <returns>返回DataTable对象</returns>
        public DataTable ExecSql(string sqlstr, bool SelectBox, int CurrentPage, int PageSize, ref int TotalPageNum, ref int TotalRowNum)
        {
            if (!SqlConnect()) return null;
            ws = WorkStat.Working;
            // The paging Esql reads the whole result even though it keeps one page, so TotalRowNum
            // and TotalPageNum always describe the full query.
            DataTable dt = Esql(sqlstr, SelectBox, CurrentPage, PageSize, ref TotalPageNum, ref TotalRowNum);
            this.usetime++;
            lasttime = DateTime.Now;
            return dt;
        }
        /// <summary>
        /// 向前滚动数据：如果当前查询的记录中包含字段（数据库中可以唯一的关键字段，如主键字段）查询的值，则读取之前一条记录，没有就返回null
        /// </summary>
        /// <param name="sqlstr">SQL语句</param>
        /// <param name="dc">字段及值的键值对</param>
        /// <returns>返回DataTable对象</returns>
        public DataTable PrevRecord(String sqlstr, Dictionary<String, String> dc)
        {
            // Unlike ExecSql, the record-stepping methods leave the busy state and use counter
            // untouched after the connect.
            if (!SqlConnect()) return null;

            DataTable dt = null;
            using (OleDbCommand sqlcmd = new OleDbCommand(sqlstr, this.sqlconn))
            {
                sqlcmd.CommandTimeout = CommandTimeout;
                OleDbDataReader odr = null;
                try
                {
                    odr = sqlcmd.ExecuteReader();
                    dt = new DataTable();
                    int i = odr.FieldCount;
                    // No extra columns here, so row values line up with the reader fields from
                    // position zero.
                    this.GetDataSchema(dt, odr, false, false);
                    DataRow dr_one = null;
                    bool bfind = false;
                    // Rows are built with NewRow but not added, so only the row chosen after the
                    // loop ends up in the table.
                    while (odr.Read())
                    {
                        DataRow dr = dt.NewRow();
                        WriteData(dr, odr, i, false,false);
                        bool blgood = true;
                        // A row matches only when every pair in dc equals the column's ToString
                        // text; a key that is not a column throws, which is caught and makes the
                        // method return null.
                        foreach (KeyValuePair<string, string> kp in dc)
                        {
                            if (dr[kp.Key].ToString() == kp.Value)
                            {
                                blgood = blgood;
                            }
                            else
                            {
                                blgood = false;
                            }
                        }
                        if (blgood)
                        {
                            bfind = true;
                            break;
                        }
                        // Reached only for rows before the match, so dr_one always holds the row
                        // just before the one being read.
                        dr_one = dr;
                    }
                    // The rows with ids 1, 2, 3 and dc of id "2" give row 1; a match on the first
                    // row, or no match, gives an empty table with the query's columns rather than
                    // null.
                    if (bfind)
                    {
                        if (dr_one != null)
                        {
                            dt.Rows.Add(dr_one);
                        }
                    }
                    dt.AcceptChanges();
                    dt.TableName = "dt1";
                    this.sqlerr = "";
                }
                catch (Exception e)
                {
                    dt = null;
                    this.sqlerr = e.Message;
                }
                finally
                {
                    if (odr != null)
                    {
                        odr.Close();
                        odr.Dispose();
                    }
                }   
            }
            return dt;
        }
        /// <summary>
        /// 向后滚动数据：如果当前查询的记录中包含字段（数据库中可以唯一的关键字段，如主键字段）查询的值，则读取之后一条记录，没有就返回null
        /// </summary>
        /// <param name="sqlstr">SQL语句</param>
        /// <param name="dc">字段及值的键值对</param>
        /// <returns>返回DataTable对象</returns>
        public DataTable NextRecord(String sqlstr, Dictionary<String, String> dc)
        {
            if (!SqlConnect()) return null;

            DataTable dt = null;
            using (OleDbCommand sqlcmd = new OleDbCommand(sqlstr, this.sqlconn))
            {
                sqlcmd.CommandTimeout = CommandTimeout;
                OleDbDataReader odr = null;
                try
                {
                    odr = sqlcmd.ExecuteReader();
                    dt = new DataTable();
                    int i = odr.FieldCount;
                    // Same column layout as PrevRecord: no checkbox or row-number column.
                    this.GetDataSchema(dt, odr, false, false);
                    bool bfind = false;
                    while (odr.Read())
                    {
                        DataRow dr = dt.NewRow();
                        WriteData(dr, odr, i, false, false);
                        bool blgood = true;
                        foreach (KeyValuePair<string, string> kp in dc)
                        {
                            if (dr[kp.Key].ToString() == kp.Value)
                            {
                                blgood = blgood;
                            }
                            else
                            {
                                blgood = false;
                            }
                        }
                        // This test runs before the current row is checked, so once a match sets
                        // bfind the following row is added; ids 1, 2, 3 with dc of id "2" give row
                        // 3, while a match on the last row or no match gives an empty table.
                        if (bfind)
                        {
                            dt.Rows.Add(dr);
                            break;
                        }
                        if (blgood)
                        {
                            bfind = true;
                        }
                    }
                    dt.AcceptChanges();
                    dt.TableName = "dt1";
                    this.sqlerr = "";
                }
                catch (Exception e)
                {
                    dt = null;
                    this.sqlerr = e.Message;
                }
                finally
                {
                    if (odr != null)
                    {
                        odr.Close();
                        odr.Dispose();
                    }
                }
            }
            return dt;
        }

        /// <summary>
        /// 读取第一条记录
        /// </summary>
        /// <param name="sqlstr">SQL语句</param>
        /// <returns>返回DataTable对象</returns>
        public DataTable FirstRecord(String sqlstr)
        {
            if (!SqlConnect()) return null;

            DataTable dt = null;
            using (OleDbCommand sqlcmd = new OleDbCommand(sqlstr, this.sqlconn))
            {
                sqlcmd.CommandTimeout = CommandTimeout;
                OleDbDataReader odr = null;
                try
                {
                    odr = sqlcmd.ExecuteReader();
                    dt = new DataTable();
                    int i = odr.FieldCount;
                    this.GetDataSchema(dt, odr, false, false);
                    // The loop body breaks after one row, so at most the first row is copied; an
                    // empty result gives an empty table.
                    while (odr.Read())
                    {
                        DataRow dr = dt.NewRow();
                        WriteData(dr, odr, i, false, false);
                        dt.Rows.Add(dr);
                        break;
                    }
                    dt.AcceptChanges();
                    dt.TableName = "dt1";
                    this.sqlerr = "";
                }
                catch (Exception e)
                {
                    dt = null;
                    this.sqlerr = e.Message;
                }
                finally
                {
                    if (odr != null)
                    {
                        odr.Close();
                        odr.Dispose();
                    }
                }
            }
            return dt;
        }
        /// <summary>
        /// 读取最后一条记录
        /// </summary>
        /// <param name="sqlstr">SQL语句</param>
        /// <returns>返回DataTable对象</returns>
        public DataTable LastRecord(String sqlstr)
        {
            if (!SqlConnect()) return null;

            DataTable dt = null;
            using (OleDbCommand sqlcmd = new OleDbCommand(sqlstr, this.sqlconn))
            {
                sqlcmd.CommandTimeout = CommandTimeout;
                OleDbDataReader odr = null;
                try
                {
                    odr = sqlcmd.ExecuteReader();
                    dt = new DataTable();
                    int i = odr.FieldCount;
                    this.GetDataSchema(dt, odr, false, false);
                    DataRow dr_one = null;
                    // The whole result is read and only the final row is kept, so the cost grows
                    // with the size of the query.
                    while (odr.Read())
                    {
                        DataRow dr = dt.NewRow();
                        WriteData(dr, odr, i, false, false);
                        dr_one = dr;
                    }
                    if (dr_one != null)
                    {
                        dt.Rows.Add(dr_one);
                    }
                    dt.AcceptChanges();
                    dt.TableName = "dt1";
                    this.sqlerr = "";
                }
                catch (Exception e)
                {
                    dt = null;
                    this.sqlerr = e.Message;
                }
                finally
                {
                    if (odr != null)
                    {
                        odr.Close();
                        odr.Dispose();
                    }
                }
            }
            return dt;
        }
        /// <summary>
        /// 私有方法GetDataSchema:获取需查询字段的约束
        /// </summary>
        /// <param name="datatable">DataTable对象</param>
        /// <param name="reader">OleDbDataReader读取器</param>
        /// <param name="SelectBox">是否添加勾选框</param>
        private void GetDataSchema(DataTable datatable, OleDbDataReader reader,bool SelectBox,bool AddXh)
        {
            // The extra columns are added before the query columns, checkbox first, and WriteData
            // depends on exactly this order to shift the data.
            if (SelectBox)
            {
                datatable.Columns.Add("SelectBox", typeof(string));
            }
            if (AddXh)
            {
                datatable.Columns.Add("RowID", typeof(int));
            }
            // Names and types come straight from the reader, so a query returning two columns with
            // the same name makes Columns.Add throw and the caller returns null.
            int i = reader.FieldCount;
            for (int j = 0; j < i; j++)
            {
                DataColumn dc = new DataColumn();
                dc.ColumnName = reader.GetName(j);
                dc.DataType = reader.GetFieldType(j);
                // The defaults apply to rows created by NewRow before values are written; other
                // column types get no default here.
                if (this.AllowNullValue)
                {
                    dc.DefaultValue = null;
                }
                else
                {
                    if (dc.DataType == typeof(int))
                    {
                        dc.DefaultValue = 0;
                    }
                    else if (dc.DataType == typeof(decimal))
                    {
                        dc.DefaultValue = 0.0;
                    }
                    else if (dc.DataType == typeof(DateTime))
                    {
                        dc.DefaultValue = Convert.ToDateTime("2000-01-01");
                    }
                }
                datatable.Columns.Add(dc);
            }
        }
        /// <summary>
        /// 私有方法WirteData:向DataRow行中写入数据
        /// </summary>
        /// <param name="dr">DataRow行</param>
        /// <param name="reader">OleDbDataReader读取器</param>
        /// <param name="fieldcount">查询的字段数量</param>
        /// <param name="SelectBox">是否添加勾选框</param>
        private void WriteData(DataRow dr, OleDbDataReader reader, int fieldcount, bool SelectBox, bool AddXh)
        {
            // i is the offset of the first query column: 2 when both extra columns exist, 1 when
            // only one does, 0 when neither; with only SelectBox, reader field 0 goes to row
            // column 1.
            int i = 0;
            if (SelectBox & AddXh)
                i = 2;
            else if (!SelectBox & !AddXh)
                i = 0;
            else
                i = 1;
            if (SelectBox)
            {
                // New rows start unchecked, marked with the text F; RowID is not set here and is
                // filled by Esql.
                dr[0] = "F";
            }
            for (int j = 0; j < fieldcount; j++)
                dr[j + i] = reader[j];
        }
        /// <summary>
        /// 私有方法Esql:执行查询获得列的数据
        /// </summary>
        /// <param name="sqlstr">SQL语句</param>
        /// <param name="SelectBox">是否添加勾选框</param>
        /// <param name="AddXh">是否添加行号列</param>
        /// <returns>返回DataTable对象</returns>
        private DataTable Esql(string sqlstr, bool SelectBox, bool AddXh)
        {
            DataTable Spdt = null;
            using (OleDbCommand sqlcmd = new OleDbCommand(sqlstr, sqlconn))
            {
                sqlcmd.CommandTimeout = CommandTimeout;
                OleDbDataReader odr = null;
                try
                {
                    odr = sqlcmd.ExecuteReader();
                    Spdt = new DataTable();
                    int i = odr.FieldCount;
                    GetDataSchema(Spdt, odr,SelectBox,AddXh);
                    // Row numbers start at 0 and follow reader order, so the first row gets RowID
                    // 0.
                    int rid = 0;
                    while (odr.Read())
                    {
                        DataRow dr = Spdt.NewRow();
                        WriteData(dr, odr, i, SelectBox,AddXh);
                        if (AddXh)
                        {
                            dr["RowID"] = rid;
                        }
                        Spdt.Rows.Add(dr);
                        rid++;
                    }
                    // Marking every row unchanged means the caller's later GetChanges reports only
                    // its own edits, not the loaded rows.
                    Spdt.AcceptChanges();
                    // Every single-query table is named dt1; ExecSqlList renames them by position.
                    Spdt.TableName = "dt1";
                    sqlerr = "";
                }
                catch (Exception e)
                {
                    Spdt = null;
                    this.sqlerr = e.Message;
                }
                finally
                {
                    if (odr != null)
                    {
                        odr.Close();
                        odr.Dispose();
                    }
                }
            }
            return Spdt;
        }
        /// <summary>
        /// 方法Esql:分页执行查询获得列的数据
        /// </summary>
        /// <param name="sqlstr">SQL语句</param>
        /// <param name="SelectBox">是否添加勾选框</param>
        /// <param name="CurrentPage">当前页码</param>
        /// <param name="PageSize">分页数据行数</param>
        /// <param name="TotalPageNum">总页数</param>
        /// <param name="TotalRowNum">总行数</param>
        /// <returns>返回DataTable对象</returns>
        public DataTable Esql(string sqlstr, bool SelectBox, int CurrentPage, int PageSize, ref int TotalPageNum, ref int TotalRowNum)
        {
            // A zero page size would divide by zero below and a page under 1 holds no rows, so
            // both return null without touching the ref outputs or ErrorMessage.
            if (PageSize == 0) return null;
            if (CurrentPage <= 0) return null;
            DataTable Spdt = null;
            // This public overload does not call SqlConnect itself, so the connection must already
            // be open, as it is when called through ExecSql.
            using (OleDbCommand sqlcmd = new OleDbCommand(sqlstr, sqlconn))
            {
                sqlcmd.CommandTimeout = CommandTimeout;
                OleDbDataReader odr = null;
                try
                {
                    odr = sqlcmd.ExecuteReader();
                    Spdt = new DataTable();
                    int i = odr.FieldCount;
                    GetDataSchema(Spdt, odr, SelectBox, false);
                    TotalPageNum = 0;
                    TotalRowNum = 0;
                    while (odr.Read())
                    {
                        TotalRowNum = TotalRowNum + 1;
                        // Rows count from 1; with CurrentPage 3 and PageSize 10 only rows 21 to 30
                        // are copied, and the rest are read just to be counted.
                        if (TotalRowNum > (CurrentPage - 1) * PageSize && TotalRowNum <= CurrentPage * PageSize)
                        {
                            DataRow dr = Spdt.NewRow();
                            WriteData(dr, odr, i, SelectBox,false);
                            Spdt.Rows.Add(dr);
                        }
                    }
                    // Rounds up: 25 rows at 10 per page leaves remainder 5, so 2 + 1 = 3 pages; 0
                    // rows gives 0 pages, and a page past the end returns an empty table.
                    if (TotalRowNum % PageSize == 0)
                    {
                        TotalPageNum = TotalRowNum / PageSize;
                    }
                    else
                    {
                        TotalPageNum = TotalRowNum / PageSize + 1;
                    }
                    Spdt.AcceptChanges();
                    Spdt.TableName = "dt1";
                    sqlerr = "";
                }
                catch (Exception e)
                {
                    Spdt = null;
                    this.sqlerr = e.Message;
                }
                finally
                {
                    if (odr != null)
                    {
                        odr.Close();
                        odr.Dispose();
                    }
                }
 
            }
            return Spdt;
        }
        /// <summary>
        /// 执行SQL查询返回一个指定的值：如：查询字符字串的值，只返回第一行的第一列的值
        /// </summary>
        /// <param name="sqlstr">SQL语句</param>
        /// <returns>返回查询的值，连接失败返回null</returns>
        public string OneExecSql(string sqlstr)
        {
            if (!SqlConnect()) return null;
            ws = WorkStat.Working;
            string OneValue = "";
            using (OleDbCommand sqlcmd = new OleDbCommand(sqlstr, sqlconn))
            {
                sqlcmd.CommandTimeout = CommandTimeout;
                try
                {
                    // ExecuteScalar gives null when there are no rows, and a DBNull first value
                    // turns into an empty string through ToString.
                    object v = sqlcmd.ExecuteScalar();
                    // The early return skips clearing ErrorMessage, though the finally block still
                    // counts the use and updates the time.
                    if (v == null) return "";
                    else
                    {
                        OneValue = v.ToString();
                        sqlerr = "";
                    }
                }
                catch (Exception e)
                {
                    // The return value is still an empty string, so callers must check
                    // ErrorMessage to tell a failure from an empty result.
                    sqlerr = e.Message;
                    ws = WorkStat.Free;
                }
                finally
                {
                    this.usetime++;
                    lasttime = DateTime.Now;
                }
            }
            return OneValue;
        }
        /// <summary>
        /// 执行SQL查询返回一个指定的值：如：查询字符字串的值，只返回第一行的第一列的值
        /// </summary>
        /// <param name="sqlstr">SQL语句</param>
        /// <param name="OneValue">返回一个指定的值</param>
        /// <returns>返回是否成功</returns>
        public bool OneExecSql(string sqlstr, ref string OneValue)
        {
            bool b = false;
            if (!SqlConnect()) { OneValue = string.Empty; return b; }
            ws = WorkStat.Working;
            using (OleDbCommand sqlcmd = new OleDbCommand(sqlstr, sqlconn))
            {
                sqlcmd.CommandTimeout = CommandTimeout;
                try
                {
                    // With no rows ExecuteScalar returns null, so ToString throws and the method
                    // reports false with an empty value, the same as a failed query.
                    OneValue = sqlcmd.ExecuteScalar().ToString();
                    b = true;
                    sqlerr = "";
                }
                catch (Exception e)
                {
                    OneValue = string.Empty;
                    sqlerr = e.Message;
                    ws = WorkStat.Free;
                    b = false;
                }
                finally
                {
                    this.usetime++;
                    lasttime = DateTime.Now;
                }
            }
            return b;
        }
        /// <summary>
        /// 执行Insert、update、delete操作
        /// </summary>
        /// <param name="sqlstr">SQL语句</param>
        /// <returns>成功否，返回true</returns>
        public bool NoExecSql(string sqlstr)
        {
            if (!SqlConnect()) return false;
            bool b = false;
            ws = WorkStat.Working;
            using (OleDbCommand sqlcmd = new OleDbCommand(sqlstr, sqlconn))
            {
                sqlcmd.CommandTimeout = CommandTimeout;
                try
                {
                    // The affected-row count is discarded; only success or failure is returned.
                    sqlcmd.ExecuteNonQuery();
                    sqlerr = "";
                    b = true;
                }
                catch (Exception e)
                {
                    sqlerr = e.Message;
                    b = false;
                }
                finally
                {
                    // Runs on both paths, so the state always ends at Free.
                    ws = WorkStat.Free;
                    this.usetime++;
                    lasttime = DateTime.Now;
                }
            }
            return b;
        }
        /// <summary>
        /// 开启事务多条SQL同步执行
        /// </summary>
        /// <param name="sql">List<String>sql集合</param>
        /// <returns>成功否，返回true</returns>
        public bool NoExecSqlList(List<String> sql)
        {
            // A null or empty list returns false before any connection attempt.
            if (sql == null || sql.Count == 0) return false;
            if (!SqlConnect()) return false;
            if (sql == null) return false;
            string tsql = "";
            ws = WorkStat.Working;
            bool b = false;
            // All statements share one transaction on the shared connection, so they commit
            // together or the rollback undoes the ones already run.
            using (OleDbTransaction sqltran = this.sqlconn.BeginTransaction())
            {
                
                try
                {
                    using (OleDbCommand sqlcmd = new OleDbCommand("", sqlconn))
                    {
                        sqlcmd.CommandTimeout = CommandTimeout;
                        sqlcmd.Transaction = sqltran;
                        for (int i = 0; i < sql.Count; i++)
                        {
                            sqlcmd.CommandText = sql[i];
                            // Kept so the error text can name the statement that failed; if Commit
                            // fails, it names the last statement.
                            tsql = sqlcmd.CommandText;
                            sqlcmd.ExecuteNonQuery();
                        }
                        sqltran.Commit();
                    }
                    sqlerr = "";
                    b = true;
                }
                catch (Exception e)
                {
                    // The text wraps the statement and the reason, so ErrorMessage here is longer
                    // than the plain exception message used elsewhere.
                    sqlerr = "SQL语句：" + tsql + "发生错误，错误原因：" + e.Message;
                    sqltran.Rollback();
                    b = false;
                }
                finally
                {
                    ws = WorkStat.Free;
                    this.usetime++;
                    // The caller's list is emptied whether the batch succeeded or failed, so it
                    // cannot be run again as is.
                    sql.Clear();
                    lasttime = DateTime.Now;
                }
            }
            return b;
        }
        /// <summary>
        /// 执行SQL语句集合
        /// </summary>
        /// <param name="sql">List<String>表泛型集合</param>
        /// <returns></returns>
        public DataSet ExecSqlList(List<String> sql)
        {
            return ExecSqlList(sql, false);
        }
        /// <summary>
        /// 执行SQL语句集合
        /// </summary>
        /// <param name="sql">List<String>表泛型集合</param>
        /// <param name="SelectBox">是否添加勾选框</param>
        /// <returns></returns>
        public DataSet ExecSqlList(List<String> sql, bool SelectBox)
        {
            // An empty list returns null; each statement runs separately through ExecSql, not
            // inside a transaction.
            if (sql.Count == 0) return null;
            if (!SqlConnect()) return null;
            ws = WorkStat.Working;
            DataSet ds = new DataSet();
            for (int i = 0; i < sql.Count; i++ )
            {
                // Each ExecSql call reconnects if needed and resets the use counter, which is why
                // UseTimes ends at 2.
                DataTable dt = ExecSql(sql[i], SelectBox);
                // A failed statement makes the whole list fail, as ExecSql does: null, with the
                // reason in ErrorMessage.
                if (dt == null) { ds = null; break; }
                // Tables are named dt0, dt1 and so on, so table i of the DataSet matches statement
                // i of the list.
                dt.TableName = "dt"+i.ToString();
                ds.Tables.Add(dt);
            }
            this.usetime++;
            // The caller's list is emptied whether or not every statement ran.
            sql.Clear();
            lasttime = DateTime.Now;
            return ds;
        }
        /// <summary>
        /// 关闭数据库连接
        /// </summary>
        public void Close()
        {
            // The connection object is dropped, so the next operation or ReSqlConnect builds a
            // fresh one.
            if (sqlconn != null)
            {
                sqlconn.Close();
                sqlconn.Dispose();
                sqlconn = null;
            }
            this.ws = WorkStat.Initialize;
        }

        /// <summary>
        /// 强制设置为空闲状态
        /// </summary>
        public void SetDBFree()
        {
            // Changes only the reported state; the connection itself is untouched.
            this.ws = WorkStat.Free;
        }
        /// <summary>
        /// 强制设置为工作状态
        /// </summary>
        public void SetDBWorking()
        {
            this.ws = WorkStat.Working;
        }
        /// <summary>
        /// 数据库连接字符串属性
        /// </summary>
        public string CurrentConnectString
        {
            get
            {
                return this.connectstring;
            }
            set
            {
                // Does not affect an already created connection; ReSqlConnect reads the new value.
                this.connectstring = value;
            }
        }
        /// <summary>
        /// 当前数据库连接对象属性
        /// </summary>
        public OleDbConnection CurrentSqlConnect
        {
            get
            {
                // Null before the first SqlConnect and after Close or a failed connect; commands
                // run on this same object.
                return this.sqlconn;
            }
        }
        /// <summary>
        /// 当前数据库类型为Access属性
        /// </summary>
        public DataBaseUseType DataBaseType
        {
            get
            {
                // Always reports Access, whatever the connection string points to.
                return DataBaseUseType.Access;
            }
        }
        /// <summary>
        /// 当前数据库工作状态属性
        /// </summary>
        public WorkStat WorkState
        {
            get
            {
                return this.ws;
            }
        }
        /// <summary>
        /// 当前数据库错误信息属性
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                return this.sqlerr;
            }
        }
        /// <summary>
        /// 记录数据库使用次数属性
        /// </summary>
        public int UseTimes
        {
            get
            {
                return this.usetime;
            }
        }
        /// <summary>
        /// 记录最后使用时间属性
        /// </summary>
        public DateTime LastUseTime
        {
            get
            {
                return this.lasttime;
            }
        }
        /// <summary>
        /// 数据库操作执行时间限制属性
        /// </summary>
        public Int32 CommandTimeout
        {
            get
            {
                return _CommandTimeout;
            }
            set
            {
                // Read when each command is created, so a change applies from the next command on.
                this._CommandTimeout = value;
            }
        }
        /// <summary>
        /// 数据库查询字段是否可以为空属性
        /// </summary>
        public bool AllowNullValue
        {
            get
            {
                return _AllowNullValue;
            }
            set
            {
                this._AllowNullValue = value;
            }
        }
    }

    /// <summary>
    /// 数据库操作DbOpt类
    /// </summary>
    public static class DbOpt
    {
        /// <summary>
        /// 获取数据库连接字符串
        /// </summary>
        /// <param name="SrvIP">数据库服务器IP地址</param>
        /// <param name="DataSoure">数据库名</param>
        /// <param name="User">数据库用户</param>
        /// <param name="Pass">数据库密码</param>
        /// <param name="CDB">数据库使用类型</param>
        /// <returns>数据库连接字符串值</returns>
        public static string GetDBTypeString(string SrvIP, string DataSoure, string User, string Pass, DataBaseUseType CDB)
        {
            // A database type not handled below yields an empty string.
            string strconn = "";
            if (CDB == DataBaseUseType.SQLServer)
            {
                // Values are joined as given, with the server address as the data source and the
                // database name as the catalog.
                strconn = "Data Source=" + SrvIP + ";Initial Catalog=" + DataSoure + ";User ID=" + User + ";Password=" + Pass + ";";
            }
            else if (CDB == DataBaseUseType.Access)
            {
                // Uses only the database file given in DataSoure and the password; SrvIP and User
                // are not used.
                strconn = "provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + DataSoure + ";Password=" + Pass + ";Persist Security Info=False;";
            }
            else if (CDB == DataBaseUseType.Oracle)
            {
                // The data source name carries the server, so SrvIP is not used in this form.
                strconn = "Data Source=" + DataSoure + ";User ID =" + User + ";Password=" + Pass + ";Persist Security Info=true";
            }
            return strconn;
        }
        /// <summary>
        /// 格式化SQL日期串，Oracle数据库使用to_date，其他数据库使用单引号
        /// </summary>
        /// <param name="DateString">日期字符串</param>
        /// <param name="dbt">数据库使用类型</param>
        /// <returns>格式化SQL日期串</returns>
        public static string GetDateString(string DateString, DataBaseUseType dbt)
        {
            // Empty input becomes the unquoted keyword NULL, so the result is meant to be placed
            // into a statement without further quoting.
            if (DateString == "") return "NULL";
            // Doubling single quotes keeps the value inside one SQL literal, so ab'c becomes
            // 'ab''c'; a null input gives the empty literal '' rather than NULL.
            string safeDate = DateString == null ? null : DateString.Replace("'", "''");
            if (dbt == DataBaseUseType.Oracle)
            {
                // The text must match the year-month-day, 24-hour hour:minute:second format, or
                // the database rejects it when the statement runs.
                return "to_date('" + safeDate + "','YYYY-MM-DD HH24:MI:SS')";
            }
            else
            {
                return "'" + safeDate + "'";
            }
        }
        /// <summary>
        /// 初始化数据库连接
        /// </summary>
        /// <returns>返回数据库连接关键字和对应关键字的字符串组合</returns>
        public static Dictionary<DataBaseUseType,string> IniDBConnecting()
        {
            // Creates one entry per enum name, each with an empty string for the caller to fill;
            // Enum.Parse maps each name back to its value.
            string[] ss = System.Enum.GetNames(typeof(DataBaseUseType));
            Dictionary<DataBaseUseType, string> dc = new Dictionary<DataBaseUseType, string>();
            foreach (string s in ss)
            {
                dc.Add((DataBaseUseType)Enum.Parse(typeof(DataBaseUseType), s), "");
            }
            return dc;
        }
    }
}
