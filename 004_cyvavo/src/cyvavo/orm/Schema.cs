/*
 * Holds a table name and its primary-key columns, and builds an ANDed key=@key condition over
 * PrimaryKeys.
 */
namespace cyvavo.orm
{
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient; 

    public class Schema
    {
        public string TableName; // 表名
        public string[] PrimaryKeys; // 主键  

        public object BussinessType;

        public object OtherDesc;

        #region Method

        /*************************************************
        /// The sql condition that include primary keys.
        /// 获取主键条件 
        *************************************************/
        public string GetPrimaryCondition(TableBase info, List<SqlParameter> parms)
        {
            var condition = "";
            foreach (var key in this.PrimaryKeys)
            {
                if (!String.IsNullOrEmpty(condition))
                    condition += " AND ";
                condition += key + "=@" + key;

                // Keys Id and Code give Id=@Id AND Code=@Code; a key is added to parms, with its
                // value from info, only when no parameter with that bare name is there yet.
                if (!parms.Exists(x => x.ParameterName == key))
                    parms.Add(DB.P(key, info.GetColumnValue(key)));
            }

            return condition;
        }

        #endregion
    }
}
