/*
 * Maps an expression node type to an operator string taken from StringTable, for use when a binary
 * node is written out. The checked and unchecked forms of add, subtract and multiply share one
 * string. So do the bitwise and short-circuit forms of And and Or.
 */
using System.Linq.Expressions ;
using Strings;

namespace OperatorNames
{
    internal class OperatorMapper
    {
        internal static string ToSqlOperator(ExpressionType nodeType)
        {
            switch (nodeType)
            {
                case ExpressionType.And:
                case ExpressionType.AndAlso: return StringTable.Get(34830);
                case ExpressionType.Equal: return StringTable.Get(34844);
                case ExpressionType.GreaterThan: return StringTable.Get(34852);
                case ExpressionType.GreaterThanOrEqual: return StringTable.Get(34860);
                case ExpressionType.LessThan: return StringTable.Get(34868);
                case ExpressionType.LessThanOrEqual: return StringTable.Get(34874);
                case ExpressionType.NotEqual: return StringTable.Get(34882);
                case ExpressionType.Or:
                case ExpressionType.OrElse: return StringTable.Get(34890);
                case ExpressionType.Add:
                case ExpressionType.AddChecked: return StringTable.Get(34902);
                case ExpressionType.Subtract:
                case ExpressionType.SubtractChecked: return StringTable.Get(33520);
                case ExpressionType.Divide: return StringTable.Get(828);
                case ExpressionType.Multiply:
                case ExpressionType.MultiplyChecked: return StringTable.Get(22770);
            }

            // Any node type without a case gets null. VisitBinary formats that null as empty text,
            // so a Modulo node, for instance, joins its operands with an empty operator.
            return null;
        }
    }
}
