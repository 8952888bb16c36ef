namespace cyvavo.orm
{
    using System;

    /// <summary>
    /// Database table columns info struct.
    /// 数据库表字段结构封装类。
    /// </summary>
    [Serializable]
    public class Field
    {
        /// <summary>
        /// The ColumnName state.
        /// 列状态。
        /// </summary>
        public FieldState state;

        /*************************************************
        /// The old value that obtain form db.
        /// 从数据库返回的旧值
        *************************************************/
        public object oldValue;

        /*************************************************
        /// The new value the entity defined which need to save in db.
        /// 新值
        *************************************************/
        public object newValue;

        /*************************************************
        /// Column name
        /// 表列名
        *************************************************/
        public string ColumnName;

        public Field(string name)
        {
            state = FieldState.Detached;
            ColumnName = name;
        }

        public Field(string name, object argValue, FieldState argState)
        {
            state = argState;
            newValue = argValue;
            // Both values start out equal, so a new field reports no change until newValue is
            // assigned.
            oldValue = argValue;
            ColumnName = name;
        }

        /************************************************
        /// 是否发生了变更
        ************************************************/
        public bool HasChange
        {
            get
            {
                return !object.Equals(this.oldValue, this.newValue);
            }
        }
    }
}
