namespace cyvavo.orm
{
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;

    /// <summary>
    /// The database the entities use; the caller sets Data.
    /// </summary>
    public static class DB
    {
        public static SqlDBService Data;

        /// <summary>
        /// A parameter whose null value is sent as DBNull.
        /// </summary>
        public static SqlParameter P(string name, object value)
        {
            return new SqlParameter(name, value ?? DBNull.Value);
        }
    }

    public partial class DQ<T>
    {
        private List<SqlParameter> parameters;
    }

    public partial class DU<T>
    {
        private List<SqlParameter> parameters;
    }
}
