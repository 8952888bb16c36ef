namespace cyvavo.orm
{
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;

    /// <summary>
    /// Base of every entity: the table's Schema and the row's columns as Fields in Record.
    /// </summary>
    public abstract class TableBase
    {
        public Schema Schema;

        public List<Field> Record = new List<Field>();

        /// <summary>
        /// Takes the first row of the table; with no rows Record stays as it is.
        /// </summary>
        public void Create(DataTable dt)
        {
            if (dt.Rows.Count > 0)
                this.Create(dt.Rows[0], FieldState.Detached);
        }

        public void Create(DataRow row, FieldState state)
        {
            this.Record.Clear();
            foreach (DataColumn column in row.Table.Columns)
                this.Record.Add(new Field(column.ColumnName, row[column], state));
        }

        /// <summary>
        /// Keeps only the named fields in Record, so updates and conditions cover just those.
        /// </summary>
        public void UpdateFields(string[] names)
        {
            this.Record.RemoveAll(field => !names.Contains(field.ColumnName));
        }

        public object GetColumnValue(string name)
        {
            Field field = this.Record.Find(x => x.ColumnName == name);
            return field == null ? null : field.newValue;
        }
    }
}
