/*
 * Turns a lambda expression tree into SQL condition text plus named parameter values. NreParser
 * first has SubtreeEvaluator fold the subtrees that don't use the lambda parameter into constants,
 * then visits the result. The visit methods share the jsonpraser stack: a property or field pushes
 * its formatted name, a constant pushes a generated parameter name and stores its value in
 * Parameters, a binary node pops its two operands and pushes the joined text, and a method call
 * pops its operands and pushes text built by GetMethodCallStr. SqlResult joins whatever is left on
 * the stack.
 */
namespace cyvavo.orm.Lambda
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Linq.Expressions;
    using System.Reflection;
    using System.Text;

    /// <summary>
    /// 将lambda表达式树解析为带参数的条件字符串。
    /// </summary>
    internal sealed class NreJsonPraser : ExpressionVisitor
    {
        private Stack<string> jsonpraser;

        /// <summary>
        /// Maps each generated parameter name to its value, in insertion order.
        /// </summary>
        public OrderedDictionary Parameters { get; private set; }

        public int ParameterIndex { get; set; }

        public string SqlResult
        {
            get
            {
                // A Stack enumerates from the top, so fragments pushed in the order a, b come out
                // joined as b then a.
                string result = string.Join(EncodedStrings.Get(23898), this.jsonpraser);
                return result;
            }
        }

        public bool InMethod { get; private set; }

        public Type CurrentMethodType { get; private set; }

        public NreJsonPraser()
        {
            this.jsonpraser = new Stack<string>();
            this.Parameters = new OrderedDictionary();
        }

        public void NreParser(Expression expression)
        {
            // After this step a captured local such as limit in x => x.Age > limit reaches the
            // visitor as a constant, so its value becomes a parameter.
            SubtreeEvaluator evaluator = new SubtreeEvaluator(SubtreeEvaluator.CanBeEvaluatedLocally);
            Expression expressionTree = evaluator.Eval(expression);
            this.Visit(expressionTree);
        }

        /// <summary>
        /// 访问二元表达式。
        /// </summary>
        /// <param name="b">二元表达式。</param>
        protected sealed override Expression VisitBinary(BinaryExpression b)
        {
            if (b != null)
            {
                this.Visit(b.Left);     //判断条件左面 
                this.Visit(b.Right);    //判断条件右面 

                string right = this.jsonpraser.Pop();    //右面弹栈：jsonpraser栈上的元素减少一个   
                string left = this.jsonpraser.Pop();    //同上，左边
                string cjonum = OperatorNames.OperatorMapper.ToSqlOperator(b.NodeType);
                var item = string.Format(EncodedStrings.Get(34064), left, cjonum, right);
                this.jsonpraser.Push(item);   //把结果压入栈中
            }
            return b;
        }

        protected sealed override Expression VisitConstant(ConstantExpression b)
        {
            if (b != null)
            {
                // Names are numbered from Parameters.Count plus ParameterIndex: with
                // ParameterIndex 0 the first constant gets 0 and the second 1.
                var jsonbsetr = string.Format(EncodedStrings.Get(34090), (this.Parameters.Count + this.ParameterIndex));
                this.Parameters.Add(jsonbsetr, b.Value);            // 向OrderedDictionary添加元素
                this.jsonpraser.Push(jsonbsetr);
            }
            return b;
        }

        protected sealed override Expression VisitMember(MemberExpression b)
        {
            if (b != null && b.Member.Name != EncodedStrings.Get(34110))
            {
                // For x.Name the inner expression is the lambda parameter, which the base visitor
                // returns without pushing anything, so only the name below is pushed.
                MemberExpression json_state = b.Update(this.Visit(b.Expression));
                PropertyInfo property = b.Member as PropertyInfo;
                // Fields push their name as properties do; other members push nothing.
                if (property == null && !(b.Member is FieldInfo)) return b;
                this.jsonpraser.Push(string.Format(EncodedStrings.Get(34124), b.Member.Name));
            }
            else
            {
                return base.VisitMember(b);
            }
            return b;
        }

        protected sealed override Expression VisitMethodCall(MethodCallExpression b)
        {
            if (b != null)
            {
                Expression method;
                Expression node = null;
                // The text test picks which operand supplies the name side and which the value
                // side. In the matching case the receiver, or the first argument of a static call,
                // becomes the value and the next argument the name; otherwise the receiver, or the
                // first argument, is the name and the next argument the value.
                if (b.ToString().StartsWith(EncodedStrings.Get(722)))
                {
                    if (b.Object != null)
                    {
                        node = b.Object;
                        method = b.Arguments[0];
                    }
                    else
                    {
                        node = b.Arguments[0];
                        method = b.Arguments[1];
                    }
                }
                else
                {
                    if (b.Object != null)
                    {
                        method = b.Object;

                        // An instance call with no arguments leaves node null, and visiting null
                        // pushes nothing, so only the name is popped below.
                        if (b.Arguments.Count > 0)
                        {
                            node = b.Arguments[0];
                        }
                    }
                    else
                    {
                        method = b.Arguments[0];
                        node = b.Arguments[1];
                    }
                }

                this.Visit(method);
                this.Visit(node);
                // node was visited last, so its fragment is popped first and the name fragment
                // below it next.
                string strvalue = node == null ? string.Empty : this.jsonpraser.Pop();
                string strname = this.jsonpraser.Pop();
                this.GetMethodCallStr(b.Method.Name, strname, strvalue);
            }
            return b;
        }

        private void GetMethodCallStr(string methodName, string jsonkey, string jsonpk)
        {
            // The value text is looked up as a parameter key; OrderedDictionary returns null for a
            // key it lacks, such as the empty string used when there was no value operand.
            object json_parm = this.Parameters[jsonpk];
            string format = "";

            // These two methods switch to their list forms when the value is an IList, which
            // arrays and List<T> both implement.
            if (methodName == EncodedStrings.Get(34134) && json_parm is IList)
            {
                methodName = EncodedStrings.Get(34154);
            }

            if (methodName == EncodedStrings.Get(34166) && json_parm is IList)
            {
                methodName = EncodedStrings.Get(34192);
            }

            // A name matching none of the branches leaves format empty, so the push at the end
            // adds an empty string.
            if (methodName == EncodedStrings.Get(34210))
            {
                format = EncodedStrings.Get(34356);
            }
            else if (methodName == EncodedStrings.Get(34234))
            {
                format = EncodedStrings.Get(34396);
            }
            else if (methodName == EncodedStrings.Get(34134))
            {
                format = EncodedStrings.Get(34436);
            }
            else if (methodName == EncodedStrings.Get(34166))
            {
                format = EncodedStrings.Get(34484);
            }
            else if (methodName == EncodedStrings.Get(34254))
            {
                format = EncodedStrings.Get(34540);
            }
            else if (methodName == EncodedStrings.Get(34154))
            {
                format = EncodedStrings.Get(34566);
            }
            else if (methodName == EncodedStrings.Get(34192))
            {
                format = EncodedStrings.Get(34598);
            }
            else if (methodName == EncodedStrings.Get(34270))
            {
                format = EncodedStrings.Get(34484);
            }
            else if (methodName == EncodedStrings.Get(34292))
            {
                format = EncodedStrings.Get(34638);
            }
            else if (methodName == EncodedStrings.Get(34326))
            {
                format = EncodedStrings.Get(34686);
            }

            if (methodName == EncodedStrings.Get(34154) || methodName == EncodedStrings.Get(34192))
            {
                // The single list parameter is replaced by one parameter per element. For three
                // elements, ParameterIndex 0 and no other parameters, removal drops the count to 0
                // and the elements are stored under the list prefix numbered 0, 1 and 2, joined by
                // the separator.
                this.Parameters.Remove(jsonpk);
                StringBuilder stringBuilder = new StringBuilder();
                string separator = "";
                foreach (object item in json_parm as IList)
                {
                    string strName = EncodedStrings.Get(34752) + (this.Parameters.Count + this.ParameterIndex);
                    stringBuilder.Append(separator + strName);
                    separator = EncodedStrings.Get(23898);
                    this.Parameters.Add(strName, item);
                }

                // An empty list adds no parameters and pushes a fixed fragment for its method
                // instead.
                if (stringBuilder.Length > 0)
                {
                    this.jsonpraser.Push(string.Format(format, jsonkey, stringBuilder));
                }
                else if (methodName == EncodedStrings.Get(34154))
                {
                    this.jsonpraser.Push(string.Format(EncodedStrings.Get(34766)));
                }
                else if (methodName == EncodedStrings.Get(34192))
                {
                    this.jsonpraser.Push(string.Format(EncodedStrings.Get(34780)));
                }

                return;
            }

            if (methodName == EncodedStrings.Get(34734))
            {
                // The name text must contain '='; the first two parts of the split are formatted
                // into the result, and text without '=' makes items[1] throw.
                string[] items = jsonkey.Split(new[] { '=' });
                string val = string.Format(EncodedStrings.Get(34794), items[0], items[1]);
                this.jsonpraser.Push(val);
                return;
            }

            // Every other method formats the name text and the parameter name into the chosen
            // pattern.
            this.jsonpraser.Push(string.Format(format, jsonkey, jsonpk));
        }
    }
}
