using Mono.Data.Sqlite;

namespace MITEVEX.Common
{   
    /// <summary>
    /// Holds the connection to the SQLite database at the full path it is given.
    /// </summary>
    public class SWBaseDBHelper
    {
        public delegate string GetKey();

        private SqliteConnection mConnection;

        public SWBaseDBHelper(string fullpath)
        {
            mConnection = new SqliteConnection("Data Source=" + fullpath);
            mConnection.Open();
        }

        // Values bind in order to @p0, @p1, ...; one connection is shared by every thread, so calls are serialised.
        public int Execute(string sql, params object[] values)
        {
            lock (mConnection)
            {
                using (SqliteCommand cmd = createCommand(sql, values))
                {
                    return cmd.ExecuteNonQuery();
                }
            }
        }

        public object QueryScalar(string sql, params object[] values)
        {
            lock (mConnection)
            {
                using (SqliteCommand cmd = createCommand(sql, values))
                {
                    return cmd.ExecuteScalar();
                }
            }
        }

        private SqliteCommand createCommand(string sql, object[] values)
        {
            SqliteCommand cmd = mConnection.CreateCommand();
            cmd.CommandText = sql;
            for (int i = 0; i < values.Length; i++)
            {
                cmd.Parameters.AddWithValue("@p" + i, values[i]);
            }
            return cmd;
        }
    }
}
