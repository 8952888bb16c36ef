/*
 * Wraps SQL Server access. Each public method passes its SQL, its parameters and a result callback
 * to Run. Run opens a new connection, attaches the parameters, runs the callback, and disposes the
 * command and the connection before returning. The typed scalar methods put TH conversions on top
 * of ExecuteScalar.
 */
namespace cyvavo.orm
{
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using cyvavo.utilities;

    /// <summary>
    /// Runs SQL on SQL Server through System.Data.SqlClient, one connection per call.
    /// </summary>
    public class SqlDBService
    {
        private readonly string connectString;

        public SqlDBService(string connectString)
        {
            this.connectString = connectString;
        }

        public DataSet ExcuteSql(string sql, params SqlParameter[] parameters)
        {
            return this.Run(sql, parameters, command =>
            {
                DataSet ds = new DataSet();
                // Fill loads every result set as its own table, so a batch of several SELECTs
                // yields several tables in the DataSet.
                new SqlDataAdapter(command).Fill(ds);
                return ds;
            });
        }

        public object ExecuteScalar(string sql, params SqlParameter[] parameters)
        {
            return this.Run(sql, parameters, command => command.ExecuteScalar());
        }

        public int ExecuteScalarInt(string sql, params SqlParameter[] parameters)
        {
            return TH.GetInt32(this.ExecuteScalar(sql, parameters));
        }

        public string ExecuteScalarString(string sql, params SqlParameter[] parameters)
        {
            return TH.ConvertToString(this.ExecuteScalar(sql, parameters));
        }

        public int ExecuteNonQuery(string sql, params SqlParameter[] parameters)
        {
            return this.Run(sql, parameters, command => command.ExecuteNonQuery());
        }

        private TResult Run<TResult>(string sql, SqlParameter[] parameters, Func<SqlCommand, TResult> action)
        {
            using (SqlConnection connection = new SqlConnection(this.connectString))
            using (SqlCommand command = new SqlCommand(sql, connection))
            {
                // A params array is empty, not null, when no arguments are given; null arrives
                // only when a caller passes null explicitly, and then no parameters are added.
                if (parameters != null)
                    command.Parameters.AddRange(parameters);
                connection.Open();
                // The callback runs inside the using blocks, so its result must be complete before
                // the connection closes; a filled DataSet or a scalar value is.
                return action(command);
            }
        }
    }
}
