/*
 * Replaces each subexpression that SubexpressionCollector picks with a constant holding its
 * current value. Eval collects the candidates first, and Visit then swaps a candidate out before
 * its children are visited. CanBeEvaluatedLocally rejects only Parameter nodes.
 */
using System;

namespace cyvavo.orm.Lambda
{
    using System.Collections.Generic;
    using System.Linq.Expressions;

    /// <summary>
    /// 将表达式树中可在本地求值的子树替换为常量。
    /// </summary>
    internal class SubtreeEvaluator : ExpressionVisitor
    {
        private Func<Expression, bool> fnCanBeEvaluated;
        private HashSet<Expression> candidates;

        public SubtreeEvaluator(Func<Expression, bool> fnCanBeEvaluated)
        {
            this.fnCanBeEvaluated = fnCanBeEvaluated;
        }

        public Expression Eval(Expression expression)
        {
            this.candidates = new ExpressionFiltering.SubexpressionCollector(this.fnCanBeEvaluated).Collect(expression);

            return this.Visit(expression);
        }

        public override Expression Visit(Expression expression)
        {
            if (expression == null) return null;

            if (this.candidates.Contains(expression)) return this.Evaluate(expression);

            return base.Visit(expression);
        }

        private Expression Evaluate(Expression expression)
        {
            // A constant needs no compiling and is returned as it is.
            if (expression.NodeType == ExpressionType.Constant) return expression;

            var lambda = Expression.Lambda(expression);
            var compiled = lambda.Compile();
            // The body runs now through DynamicInvoke, and passing expression.Type keeps the
            // static type, so an int? value stays int?.
            var constant = Expression.Constant(compiled.DynamicInvoke(null), expression.Type);
            return constant;
        }

        internal static bool CanBeEvaluatedLocally(Expression expression)
        {
            if (expression.NodeType == ExpressionType.Parameter) return false;

            return true;
        }
    }
}
