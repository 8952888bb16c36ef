/*
 * Builds and runs a SQL Server SELECT against the table of T. Select, Where, OrderBy, OrderByDesc
 * and Limit parse lambdas with the one shared LambdaToSql and store the resulting fragments in
 * fields, condition, orderBy, offset and limit. The reading methods then set icount, sometimes
 * overwrite fields, call GetSql and pass the text with the collected parameters to DB.Data, so
 * builder calls have to come before the reading call. Count, Exists, Sum and Scalar replace fields
 * with an aggregate, so a later read on the same instance selects that aggregate and not the
 * earlier column list.
 */
namespace cyvavo.orm
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.Linq;
    using System.Linq.Expressions;
    using cyvavo.utilities;

    public partial class DQ<T> where T : TableBase, new()
    {
        public string fields; // 获取值拼接出 sql

        public string condition;

        /// <summary>
        /// Row cap for the TOP clause; GetSql adds TOP only when it is above zero, which is why the
        /// aggregate methods set it to -1.
        /// </summary>
        public int icount;

        /// <summary>
        /// Rows to skip when paging; the -1 set by the constructor turns paging off.
        /// </summary>
        private int offset;

        private int limit;

        public string orderBy;

        private List<string> fieldsArray = new List<string>();

        /// <summary>
        /// One parser serves every builder call on this instance, and its SqlResult is read
        /// straight after each Parse, before the next call replaces it.
        /// </summary>
        private LambdaToSql analysis;

        public DQ()
        {
            this.offset = -1;
            this.limit = -1;

            this.parameters = new List<SqlParameter>();
            this.analysis = new LambdaToSql();
        }

        public DQ<T> Select(Expression<Func<T, object>> ex)
        {
            this.analysis.Parse(ex);
            this.fields = this.analysis.SqlResult;

            return this;
        }

        public DQ<T> Where(Expression<Func<T, bool>> ex)
        {
            this.analysis.Parse(ex);
            // A later Where is ANDed to the filter already held. analysis keeps every parameter
            // it made, so only those not yet held are added.
            this.condition = String.IsNullOrEmpty(this.condition)
                ? this.analysis.SqlResult
                : "(" + this.condition + ") AND (" + this.analysis.SqlResult + ")";
            if (this.analysis.Parameters.Count > 0)
                this.parameters.AddRange(this.analysis.Parameters.Except(this.parameters));

            return this;
        }

        /// <summary>
        /// Count comes first and offset second: Limit(10, 20) makes GetSql keep rows 21 to 30.
        /// </summary>
        public DQ<T> Limit(int count, int offset)
        {
            this.limit = count;
            this.offset = offset;

            return this;
        }

        public DQ<T> OrderBy(Expression<Func<T, object>> ex)
        {
            this.analysis.Parse(ex);
            this.orderBy = this.analysis.SqlResult;
            // For a parsed list Name,Age these two steps give Name Asc,Age Asc.
            this.orderBy = this.orderBy.Replace(",", " Asc,");
            this.orderBy += " Asc";

            return this;
        }

        public DQ<T> OrderByDesc(Expression<Func<T, object>> ex)
        {
            this.analysis.Parse(ex);
            this.orderBy = this.analysis.SqlResult;
            this.orderBy = this.orderBy.Replace(",", " Desc,");
            this.orderBy += " Desc";

            return this;
        }

        public Ttype Scalar<Ttype>()
        {
            this.icount = -1;
            // Wraps whatever fields already holds in SUM().
            this.fields = @"SUM(" + this.fields + ")";
            var scObject = DB.Data.ExecuteScalar(this.GetSql(), this.parameters.ToArray());
            if (!TH.IsNull(scObject))
                return (Ttype)TH.Convert(typeof(Ttype), scObject, true);
            return default(Ttype);
        }

        public DataTable Take(int icount)
        {
            this.icount = icount;
            return DB.Data.ExcuteSql(this.GetSql(), this.parameters.ToArray()).Tables[0];
        }

        public DataTable GetAll()
        {
            return this.Take(-1);
        }

        public T First()
        {
            // TOP 1 is requested, and the whole table, not a single row, goes to Create.
            DataTable dt = this.Take(1);
            T temp = new T();
            temp.Create(dt);
            return temp;
        }

        public List<T> List()
        {
            DataTable dt = this.GetAll();
            List<T> list = new List<T>();
            foreach (DataRow row in dt.Rows)
            {
                T temp = new T();
                temp.Create(row, FieldState.Detached);
                list.Add(temp);
            }

            return list;
        }

        public int Count()
        {
            this.icount = -1;
            this.fields = @"count(1)";

            return DB.Data.ExecuteScalarInt(this.GetSql(), this.parameters.ToArray());
        }

        public object Sum(Expression<Func<T, string>> ex)
        {
            this.icount = -1;
            this.analysis.Parse(ex);
            this.fields = @"Sum(" + this.analysis.SqlResult + ")";
            return DB.Data.ExecuteScalar(this.GetSql(), this.parameters.ToArray());
        }

        public bool Exists()
        {
            this.icount = -1;
            this.fields = "count(1)";
            return DB.Data.ExecuteScalarInt(this.GetSql(), this.parameters.ToArray()) > 0;
        }

        public string GetSql()
        {
            string sql = @"SELECT ";

            if (this.icount > 0)
                sql = sql + @"TOP " + this.icount + " ";

            if (String.IsNullOrEmpty(this.fields))
                this.fields = "*";

            string rowNumber = "";
            if (this.offset > -1)
            {
                // The ROW_NUMBER column is kept out of fields, so calling this twice on one
                // instance gives the same SQL. The row order falls back to CreateDate DESC when
                // no ordering was given.
                rowNumber = @"ROW_NUMBER() OVER(ORDER BY " +
                            (string.IsNullOrEmpty(this.orderBy) ? "CreateDate DESC" : this.orderBy)
                            + @") AS Row,";
            }

            sql = sql + " " + rowNumber + this.fields + " FROM " + new T().Schema.TableName;
            if (!String.IsNullOrEmpty(this.condition))
                sql = sql + " WHERE " + this.condition;

            // With paging the order lives in the OVER clause, so ORDER BY is added only to unpaged
            // queries.
            if (this.offset < 0 && !String.IsNullOrEmpty(this.orderBy))
                sql = sql + " ORDER BY " + this.orderBy;

            if (this.offset > -1)
            {
                // TOP applies inside the CTE before the Row filter; offset 20 and limit 10 give
                // Row>20 And Row<=30.
                sql = string.Format(@"With Main as ({0}) Select * from Main where Row>{1} And Row<={2}", sql, this.offset,
                                    this.offset + this.limit);
            }

            return sql;
        }
    }
}
