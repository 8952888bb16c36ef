/*
 * Turns a predicate expression into where-clause text plus an ordered table of named parameter
 * values. It walks the tree with a stack of text fragments: members push a column fragment and
 * constants push a parameter name. Binary nodes and method calls pop their operands and push one
 * combined fragment. Set the offset before Translate, and read JoinOperands and GetParameters
 * after it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections; 
using System.Linq.Expressions; 
using System.Reflection; 
using System.Collections.Specialized;
using cyvavo.orm.Lambda;
using OperatorNames;
using Strings;

namespace WhereClauses
{
    internal sealed class WhereClauseBuilder : ExpressionVisitor
    {
        /// <summary>
        /// Insertion order is kept, so the numbers in the generated names rise in the order that
        /// values were added.
        /// </summary>
        private OrderedDictionary parameters;
        /// <summary>
        /// This is added to the table count in every generated name, so names made here continue
        /// after those the caller already holds.
        /// </summary>
        private int parameterOffset;
        private Stack<string> operands;
        private bool isNegated;
        private Type entityType;
        public OrderedDictionary GetParameters() => parameters;
        private void SetParameters(OrderedDictionary value) => parameters = value;
        public int GetParameterOffset() => parameterOffset;
        public void SetParameterOffset(int value) => parameterOffset = value;
        /// <summary>
        /// A stack enumerates from the top, so leftover fragments are joined in the reverse of the
        /// order they were pushed.
        /// </summary>
        public string JoinOperands()
        {
            string joined = string.Join(StringTable.Get(23898), operands);
            return joined;
        }
        public WhereClauseBuilder()
        {
            operands = new Stack<string>();
            SetParameters(new OrderedDictionary());
        }
        /// <summary>
        /// The walk runs on what SubtreeEvaluator.Eval returns, not on the expression passed in.
        /// </summary>
        public void Translate(Expression expression)
        {
            SubtreeEvaluator preparer = new SubtreeEvaluator(SubtreeEvaluator.CanBeEvaluatedLocally);
            Expression prepared = preparer.Eval(expression);
            Visit(prepared);
        }
        protected sealed override Expression VisitBinary(BinaryExpression node)
        {
            if (node != null)
            {
                Visit(node.Left);
                Visit(node.Right);
                // Left was visited first, so right is on top and must be popped first. Swapping
                // the pops would reverse the operands of less-than or subtract.
                string right = operands.Pop();
                string left = operands.Pop();
                string sqlOperator = OperatorMapper.ToSqlOperator(node.NodeType);
                string clause = string.Format(StringTable.Get(34064), left, sqlOperator, right);
                operands.Push(clause);
            }

            return node;
        }

        protected sealed override Expression VisitConstant(ConstantExpression node)
        {
            if (node != null)
            {
                // The number is the table size plus the offset. With offset 0, three constants get
                // 0, 1 and 2, and each constant gets its own name even when its value repeats.
                string name = string.Format(StringTable.Get(34090), GetParameters().Count + GetParameterOffset());
                GetParameters().Add(name, node.Value);
                operands.Push(name);
            }

            return node;
        }
        public bool GetIsNegated() => isNegated;
        private void SetIsNegated(bool value) => isNegated = value;
        public Type GetEntityType() => entityType;
        private void SetEntityType(Type value) => entityType = value;

        protected sealed override Expression VisitMember(MemberExpression node)
        {
            // A member with this StringTable name goes to the base visitor, which adds no
            // fragment.
            if (node != null && node.Member.Name != StringTable.Get(34110))
            {
                // The owner expression is visited first, so anything it pushes lies below this
                // member's fragment.
                MemberExpression updated = node.Update(Visit(node.Expression));
                PropertyInfo property = node.Member as PropertyInfo;
                // Fields push their name as properties do; other members push nothing.
                if (property == null && !(node.Member is FieldInfo))
                {
                    return node;
                }

                operands.Push(string.Format(StringTable.Get(34124), node.Member.Name));
            }
            else
            {
                return base.VisitMember(node);
            }

            return node;
        }

        protected sealed override Expression VisitMethodCall(MethodCallExpression node)
        {
            if (node != null)
            {
                Expression first;
                Expression second = null;
                // For calls whose text starts with this StringTable entry, the roles swap. The
                // instance, or the first argument of a static call, becomes the value side, and
                // the other argument becomes the column side.
                if (node.ToString().StartsWith(StringTable.Get(722)))
                {
                    if (node.Object != null)
                    {
                        second = node.Object;
                        first = node.Arguments[0];
                    }
                    else
                    {
                        second = node.Arguments[0];
                        first = node.Arguments[1];
                    }
                }
                else
                {
                    // Otherwise, the instance or the first static argument is the column side. An
                    // instance call with no arguments leaves second null.
                    if (node.Object != null)
                    {
                        first = node.Object;
                        if (node.Arguments.Count > 0)
                        {
                            second = node.Arguments[0];
                        }
                    }
                    else
                    {
                        first = node.Arguments[0];
                        second = node.Arguments[1];
                    }
                }

                Visit(first);
                Visit(second);
                // The value operand was visited last, so it is popped before the column. A call
                // with no argument pushed no value, so only the column is popped.
                string parameterName = second == null ? string.Empty : operands.Pop();
                string column = operands.Pop();
                AppendMethodCall(node.Method.Name, column, parameterName);
            }

            return node;
        }
        

        /// <summary>
        /// Builds the fragment for a recognised method call from the column text and the name of
        /// the parameter that holds its value, then pushes it.
        /// </summary>
        private void AppendMethodCall(string methodName, string column,string parameterName)
        {
            object value = GetParameters()[parameterName];
            string template = "";
            // These two names switch to their list forms when the value is an IList, which sends
            // the call into the expanding branch below.
            if (methodName== StringTable.Get(34134) && value is IList) methodName= StringTable.Get(34154);
            if (methodName== StringTable.Get(34166) && value is IList) methodName= StringTable.Get(34192);

            // Each recognised name picks a format template, and two of the names share one. A name
            // with no match keeps the empty template, so the last branch pushes an empty fragment
            // for it.
            if (methodName == StringTable.Get(34210))
                template = StringTable.Get(34356);
            else if (methodName == StringTable.Get(34234))
                template = StringTable.Get(34396);
            else if (methodName == StringTable.Get(34134))
                template = StringTable.Get(34436);
            else if (methodName == StringTable.Get(34166))
                template = StringTable.Get(34484);
            else if (methodName == StringTable.Get(34254))
                template = StringTable.Get(34540);
            else if (methodName == StringTable.Get(34154))
                template = StringTable.Get(34566);
            else if (methodName == StringTable.Get(34192))
                template = StringTable.Get(34598);
            else if (methodName == StringTable.Get(34270))
                template = StringTable.Get(34484);
            else if (methodName == StringTable.Get(34292))
                template = StringTable.Get(34638);
            else if (methodName == StringTable.Get(34326))
                template = StringTable.Get(34686);

            // The list entry is removed first, so the count drops by one before the item names are
            // numbered. With offset 0 and the list as the only entry, three items take 0, 1 and 2.
            if (methodName == StringTable.Get(34154) || methodName == StringTable.Get(34192))
            {
                GetParameters().Remove(parameterName);
                StringBuilder names = new StringBuilder();
                string separator = "";
                foreach (var item in value as IList)
                {
                    string name = StringTable.Get(34752) + (GetParameters().Count + GetParameterOffset());
                    names.Append(separator + name);
                    separator = StringTable.Get(23898);
                    GetParameters().Add(name, item);
                }

                // An empty list adds no parameters. Each list form then pushes a fixed fragment
                // with no column in it.
                if (!string.IsNullOrEmpty(names.ToString()))
                {
                    operands.Push(string.Format(template, column, names));
                }
                else
                {
                    if (methodName == StringTable.Get(34154))
                    {
                        operands.Push(string.Format(StringTable.Get(34766)));
                    }
                    else if (methodName == StringTable.Get(34192))
                    {
                        operands.Push(string.Format(StringTable.Get(34780)));
                    }
                }
            }
            else if (methodName == StringTable.Get(34734))
            {
                // The column text must contain '=': the part before the first one and the part
                // after it fill the template. Any further '=' splits off parts that are dropped,
                // and text with none throws IndexOutOfRangeException on parts[1].
                string[] parts = column.Split('=');
                string clause = string.Format(StringTable.Get(34794), parts[0], parts[1]);
                operands.Push(clause);
            }
            else
            {
                // For a call with no argument, the parameter name is empty and only the column
                // gives real text.
                operands.Push(string.Format(template, column, parameterName));
            }
        }
    }
}
