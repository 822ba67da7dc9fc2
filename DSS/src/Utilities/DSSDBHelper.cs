/*
 * Keeps one lazily opened SQLite connection for the app and runs every history and scan-target
 * query through it. The Helper singleton is built with double-checked locking. The same _syncObj
 * lock guards opening the connection, which happens on the first DBConn access and also creates
 * the tables. History rows are read into DBHistoryItem lists and appended by InsertRecord. Scan
 * targets live in two parallel tables chosen by a TaskType value, and are read, added, flagged and
 * removed by FullPath. The read loops swallow exceptions, so a bad row ends loading and keeps the
 * rows read before it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SQLite;
using System.Data;
using System.Windows;

using DSS.Data;
using DSS.Properties;
using System.Security.Permissions;

using DSS.Diagnose;


namespace DSS.Utilities
{
    public class DSSDBHelper                                                                    //DB访问类
    {
        //singleton
        private static volatile DSSDBHelper _helper;
        /// <summary>
        /// One lock object is shared by singleton creation and OpenConnnection, so the two never
        /// run at the same time.
        /// </summary>
        private static object _syncObj = new Object();

        /// <summary>
        /// The first check skips the lock in the common case. The second check inside the lock
        /// makes two threads racing on first access still create only one instance.
        /// </summary>
        public static DSSDBHelper Helper 
        {
            get
            {
                if (null == _helper)
                {
                    lock (_syncObj)
                    {
                        if (null == _helper)
                            _helper = new DSSDBHelper();
                    }
                }
                return _helper;
            }
        }
        private DSSDBHelper()
        {}

        /// <summary>
        /// The tables, made on first open. The declared types read back as the casts below need:
        /// DATETIME as DateTime, INTEGER as Int64 and INT as Int32.
        /// </summary>
        private const string Schema =
            "CREATE TABLE IF NOT EXISTS HistoryTable (HistoryItemDateTime DATETIME, LFSize INTEGER, DFSize INTEGER, JFSize INTEGER, WFSize INTEGER);" +
            "CREATE TABLE IF NOT EXISTS LFScanTargetTable (Name TEXT, FullPath TEXT, Description TEXT, TargetType INT, IsSelected INT);" +
            "CREATE TABLE IF NOT EXISTS DFScanTargetTable (Name TEXT, FullPath TEXT, Description TEXT, TargetType INT, IsSelected INT);";

        private SQLiteConnection _conn;
        /// <summary>
        /// Every query reaches the connection through this getter, so the first query opens it and
        /// creates the tables. The setter ignores any assigned value.
        /// </summary>
        private SQLiteConnection DBConn
        {
            get
            {
                if (_conn == null)
                {
                    OpenConnnection();
                }
                return _conn;
            }
            set
            {
            }
        }

        /// <summary>
        /// Returns true both when it opens a new connection and when one already exists. A failing
        /// open or schema step rethrows after the cleanup below.
        /// </summary>
        public bool OpenConnnection()                   //连接数据库
        {
            lock (_syncObj)
            {
                if (_conn == null)
                {
                    // Opens a file named DSSDB.sql, resolved against the process's working
                    // directory; the DSSDBConnectionString setting is not used here.
                    String connectionString = String.Format("Data Source=\"{0}\";Version=3;", "DSSDB.sql");
                    _conn = new SQLiteConnection(connectionString);
                    if (_conn != null)
                    {
                        try
                        {
                            _conn.Open();
                            using SQLiteCommand cmdSchema = new SQLiteCommand(Schema, _conn);
                            // Running the schema on every fresh open has no effect on existing
                            // data, because each CREATE uses IF NOT EXISTS.
                            cmdSchema.ExecuteNonQuery();
                        }
                        catch (Exception)
                        {
                            // A failed open leaves no connection behind, so the next call tries again.
                            _conn.Dispose();
                            _conn = null;
                            throw;
                        }
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                { 
                    return true;
                }    
            }
          

        }
        /// <summary>
        /// Closes the connection if one was ever created, and reports true either way.
        /// </summary>
        public bool CloseConnection()                   //关闭连接
        {
            if (_conn!=null)
            {
                _conn.Close();
            }
            return true;

        }

        #region HistoryStatistics 历史记录相关的操作函数
        /// <summary>
        /// Appends one DBHistoryItem per HistoryTable row to the caller's list, in the order the
        /// query returns them.
        /// </summary>
        public void LoadDB(List<DBHistoryItem> lstHistory)   //提取数据库的条目
        {
            if (lstHistory==null )
            {
                lstHistory = new List<DBHistoryItem>();
            }
            using SQLiteCommand cmd = new SQLiteCommand("Select HistoryItemDateTime,LFSize,DFSize,JFSize,WFSize from HistoryTable", DBConn);
            DataTable data = new DataTable();
            using SQLiteDataAdapter adapter = new SQLiteDataAdapter(cmd);
            adapter.Fill(data);
            int rowCount = data.Rows.Count;
            DataRowCollection rows = data.Rows;
            try
            {
                // An exception on any row ends the loop. Rows added before it stay in the list,
                // and nothing is reported to the caller.
                for (int i = 0; i < rowCount; i++)
                {
                    // A NULL cell comes back as DBNull and fails these casts, which ends the load
                    // at that row.
                    long LFSize = (long)rows[i]["LFSize"];
                    long DFSize = (long)rows[i]["DFSize"];
                    long JFSize = (long)rows[i]["JFSize"];
                    long WFSize = (long)rows[i]["WFSize"];
                    DateTime dateTime = (DateTime)rows[i]["HistoryItemDateTime"];
                    DBHistoryItem item = new DBHistoryItem(dateTime, LFSize, DFSize, JFSize, WFSize);
                    lstHistory.Add(item);
                }
            }
            catch (Exception e)
            {
                
            }
        }
        /// <summary>
        /// Writes the timestamp in the "s" pattern (yyyy-MM-ddTHH:mm:ss), which LoadDB reads back
        /// as a DateTime. Each size goes in as quoted text, e.g. '1048576'. SQLite's INTEGER
        /// affinity turns that well-formed integer text into an integer, so LoadDB's long casts
        /// still hold.
        /// </summary>
        public void InsertRecord(DBHistoryItem item)                //插入新记录
        {
            using SQLiteCommand cmdInsert = DBConn.CreateCommand();
            cmdInsert.CommandText = string.Format("INSERT INTO HistoryTable (HistoryItemDateTime,LFSize,DFSize,JFSize,WFSize) VALUES('{0:G}', '{1:G}', '{2:G}','{3:G}','{4:G}')",
                                item.historyTimestamp.ToString("s"),item.LFSize, item.DFSize, item.JFSize, item.WFSize);
            cmdInsert.ExecuteNonQuery();
        }
        #endregion
        /// <summary>
        /// Maps a stored TargetType number back to the enum. For example, 3 gives CustomFolder,
        /// while 0, negatives and anything above 4 give unknown.
        /// </summary>
        private ScanTargetType IntToScanTargetTypeConverter(int type)              //int to enum ScanTargetType
        {
            switch (type)
            {
                case 0:
                    return ScanTargetType.unknown;
                case 1:
                    return ScanTargetType.FixedDisk;
                case 2:
                    return ScanTargetType.CommonFolder;
                case 3:
                    return ScanTargetType.CustomFolder;
                case 4:
                    return ScanTargetType.TargetGroup;
                default:
                    return ScanTargetType.unknown;  
            }
        }
        #region ScanTarget 扫描对象相关

        /// <summary>
        /// Sets IsSelected to 1 or 0 on every row of the chosen table whose FullPath matches. A
        /// null path is matched as an empty string, which is also what AddTarget stores for null
        /// paths. Exceptions are swallowed, so a failed update makes no noise.
        /// </summary>
        public void SetScanTargetStatus(int tableType, String fullPath, bool  isSelected)
        { 
            try
            {
                int bSelected;
                if (isSelected)
                    bSelected = 1;
                else
                    bSelected = 0;
                using SQLiteCommand cmdUpdate = DBConn.CreateCommand();
                switch (tableType)
                {
                    case (int)TaskType.LargeFileTask:
                        cmdUpdate.CommandText = "UPDATE LFScanTargetTable SET IsSelected=@IsSelected WHERE FullPath = @FullPath";
                        break;
                    case (int)TaskType.DuplicateTask:
                        cmdUpdate.CommandText = "UPDATE DFScanTargetTable SET IsSelected=@IsSelected WHERE FullPath = @FullPath";
                        break;
                    default:
                        break;
                }
                cmdUpdate.Parameters.AddWithValue("@IsSelected", bSelected);
                cmdUpdate.Parameters.AddWithValue("@FullPath", fullPath ?? String.Empty);
                cmdUpdate.ExecuteNonQuery();
            }
            catch (Exception e)
            { }
        }
        /// <summary>
        /// Despite its name, this returns every target of the given TargetType in the chosen table,
        /// selected or not. The stored flag is carried into each ScanTarget.
        /// </summary>
        public void GetSelectedTarget(int tableType, int targetType, List<ScanTarget> lstScanTarget)     //取得数据库中已保存的扫描对象
        {
            if (lstScanTarget == null)
            {
                lstScanTarget = new List<ScanTarget>();
            }
            string tableName = null;
            switch (tableType)
            {
                case (int)TaskType.LargeFileTask:
                    tableName = "LFScanTargetTable"; break;
                case (int)TaskType.DuplicateTask:
                    tableName = "DFScanTargetTable"; break;
                default:
                    break;
            }
            // The table name is concatenated because SQL parameters cannot name a table; only the
            // target type is bound as a parameter.
            String strSQL = "Select Name,FullPath,Description,TargetType,IsSelected from " + tableName;
            strSQL += " Where TargetType = @TargetType";
            using SQLiteCommand cmd = new SQLiteCommand(strSQL, DBConn);

            cmd.Parameters.Add("@TargetType", System.Data.DbType.Int32);
            cmd.Parameters["@TargetType"].Value = targetType;
            DataTable data = new DataTable();
            using SQLiteDataAdapter adapter = new SQLiteDataAdapter(cmd);
            adapter.Fill(data);
            int rowCount = data.Rows.Count;
            DataRowCollection rows = data.Rows;
            try
            {
                for (int i = 0; i < rowCount; i++)
                {
                    String name = (String)rows[i]["Name"];
                    String fullPath = (string)rows[i]["FullPath"];
                    String description = (string)rows[i]["Description"];
                    int type = (int)rows[i]["TargetType"];
                    // Any nonzero stored value, e.g. 2, reads back as selected.
                    int isSelected = (int)rows[i]["IsSelected"];
                    bool bIsSelected;
                    if (isSelected == 0 )
                        bIsSelected = false;
                    else
                        bIsSelected = true;
                    ScanTarget scanTarget  = new ScanTarget(name, fullPath, IntToScanTargetTypeConverter(type), bIsSelected);
                    lstScanTarget.Add(scanTarget);
                }
            }
            catch (Exception e)
            { }

        }
        /// <summary>
        /// Inserts one row for the target into the table chosen by tableType. Its fields are bound
        /// as parameters, and the selection flag is stored as 1 or 0.
        /// </summary>
        public void AddTarget(int tableType,ScanTarget target)                                                //add Target
        {
            using SQLiteCommand cmdInsert = DBConn.CreateCommand();

            String name = target.Name;
            String fullPath = target.FullPath;
            String description = target.Description;
            // The target type is stored as its plain int and mapped back to the enum by
            // IntToScanTargetTypeConverter on read.
            int type = target.TargetType;
            int isSelected = 0;
            if (target.IsSelected.Value)
            {
                isSelected = 1;
            }
            else
            {
                isSelected = 0;
            }
            switch (tableType)
            {
                case (int)TaskType.LargeFileTask:
                    cmdInsert.CommandText = "INSERT INTO LFScanTargetTable (Name,FullPath,Description,TargetType,IsSelected) VALUES(@Name, @FullPath, @Description, @TargetType, @IsSelected)";
                    break;
                case (int)TaskType.DuplicateTask:
                    cmdInsert.CommandText = "INSERT INTO DFScanTargetTable (Name,FullPath,Description,TargetType,IsSelected) VALUES(@Name, @FullPath, @Description, @TargetType, @IsSelected)";
                    break;
                default:
                    break;
            }
            // Null strings are stored as empty strings, so the string casts in GetSelectedTarget
            // never meet DBNull.
            cmdInsert.Parameters.AddWithValue("@Name", name ?? String.Empty);
            cmdInsert.Parameters.AddWithValue("@FullPath", fullPath ?? String.Empty);
            cmdInsert.Parameters.AddWithValue("@Description", description ?? String.Empty);
            cmdInsert.Parameters.AddWithValue("@TargetType", type);
            cmdInsert.Parameters.AddWithValue("@IsSelected", isSelected);
            cmdInsert.ExecuteNonQuery();
        }
        /// <summary>
        /// Deletes every row in the chosen table that has the target's FullPath, so duplicate
        /// entries for one path all go. The target's other fields play no part.
        /// </summary>
        public void RemoveTarget(int tableType,ScanTarget target)                                  //remove Target
        {
            using SQLiteCommand cmdDelete = DBConn.CreateCommand();
            switch (tableType)
            {
                case (int)TaskType.LargeFileTask:
                    cmdDelete.CommandText = "delete from LFScanTargetTable Where FullPath=@FullPath";
                    break;
                case (int)TaskType.DuplicateTask:
                    cmdDelete.CommandText = "delete from DFScanTargetTable Where FullPath=@FullPath";
                    break;
                default:
                    break;
            }
            cmdDelete.Parameters.AddWithValue("@FullPath", target.FullPath ?? String.Empty);
    
            cmdDelete.ExecuteNonQuery();
        }

        #endregion
    }
}
