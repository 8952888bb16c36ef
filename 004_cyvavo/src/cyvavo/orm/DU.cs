/*
 * Runs UPDATE, DELETE and SELECT statements for the table of the entity given to the constructor,
 * driven by that entity's Record fields. Update sets each Record column from its newValue and
 * takes its WHERE from a lambda parsed by LambdaToSql; Delete, Take, TakeAll and List instead turn
 * each Record field into an ANDed column=@column equality filter. Every statement appends to the
 * one parameters list, which nothing here empties, so parameters build up across calls on one
 * instance.
 */
using System.Linq;

namespace cyvavo.orm
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Data.SqlClient;
    using System.Linq.Expressions;

    public partial class DU<T> where T : TableBase, new()
    {
        public string fields; // 获取值拼接出 sql 

        public string condition;

        private LambdaToSql analysis;

        private T info;

        public DU(TableBase _info)
        {
            this.parameters = new List<SqlParameter>();
            // The argument has to be a T; any other TableBase makes this cast throw.
            this.info = (T)_info;
            this.analysis = new LambdaToSql();
        }

        public int Delete()
        {
            // Every field in Record becomes part of an equality filter; an empty Record leaves no
            // WHERE clause, so nothing is deleted and an error is thrown.
            string fieldCondition = this.UpdateFieldCondition();
            if (String.IsNullOrEmpty(fieldCondition))
                throw new WarningException(@"对不起，语句错误！");
            var sql = @"DELETE FROM " + this.info.Schema.TableName + fieldCondition;
            return DB.Data.ExecuteScalarInt(sql, this.parameters.ToArray());
        }

        public int Update(Expression<Func<T, bool>> ex)
        {
            if (ex != null)
            {
                this.analysis.Parse(ex);
                this.condition = this.analysis.SqlResult;
                // Lambda parameters go in before the SET parameters that the loop below adds.
                if (this.analysis.Parameters.Count > 0)
                    this.parameters.AddRange(this.analysis.Parameters);
            }


            var sql = String.Format(@"UPDATE {0} SET ", this.info.Schema.TableName);
            var separator = "";
            foreach (Field field in this.info.Record)
            {
                // A Record holding Name and Age gives UPDATE <table> SET Name=@Name, Age=@Age.
                sql += separator + field.ColumnName + "=@" + field.ColumnName;
                separator = ", ";
                this.parameters.Add(DB.P("@" + field.ColumnName, field.newValue));
            }

            if (!String.IsNullOrEmpty(this.condition))
            {
                // Without a lambda condition the UPDATE has no WHERE and changes every row of the
                // table.
                sql +=@"     WHERE " + this.condition;
            };

            return DB.Data.ExecuteScalarInt(sql, this.parameters.ToArray());
        }


        public DataTable Take(int icount)
        {
            var temp = icount > 0 ? "TOP " + icount : "";
            var sql = @"SELECT " + temp + " * FROM " + this.info.Schema.TableName + this.UpdateFieldCondition();
            return DB.Data.ExcuteSql(sql, this.parameters.ToArray()).Tables[0];
        }

        public DataTable TakeAll()
        {
            return this.Take(-1);
        }

        public List<T> List()
        {
            DataTable dt = this.TakeAll();
            List<T> list = new List<T>();
            foreach (DataRow row in dt.Rows)
            {
                T temp = new T();
                temp.Create(row, FieldState.Detached);
                list.Add(temp);
            }

            return list;
        }

        public void UpdateFields(Expression<Func<T, object>> ex)
        {
            this.info.UpdateFields(this.GetFields(ex));
        }

        public string[] GetFields(Expression<Func<T, object>> ex)
        {
            LambdaToSql analysis = new LambdaToSql();
            analysis.Parse(ex);
            // SqlResult is split on commas, so a parsed list Name,Age yields the names Name and
            // Age.
            return analysis.SqlResult.Split(',');
        }

        private string UpdateFieldCondition()
        {
            string tempCondition = "";

            foreach (Field item in this.info.Record)
            {
                if (!String.IsNullOrEmpty(tempCondition))
                    tempCondition += " AND ";
                tempCondition+= item.ColumnName + "=@" + item.ColumnName;
                this.parameters.Add(DB.P(item.ColumnName,item.newValue));
            }

            // An empty Record yields an empty string: Delete then throws, while Take reads the
            // whole table.
            if (!String.IsNullOrEmpty(tempCondition))
                tempCondition = @" WHERE " + tempCondition;

            return tempCondition;
        }
    }
}
