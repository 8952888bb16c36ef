/*
 * Collects, in one post-order walk of an expression tree, each node that the predicate accepts and
 * whose descendants were all accepted too. A rejected node sets a flag that spreads to every
 * ancestor, so nothing above it is collected. Collect starts a fresh set for each call.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace ExpressionFiltering
{
    internal class SubexpressionCollector : ExpressionVisitor
    {
        private Func<Expression, bool> canBeCollected;
        private HashSet<Expression> collected;
        private bool cannotBeCollected;
        internal SubexpressionCollector(Func<Expression, bool> predicate)
        {
            canBeCollected = predicate;
        }

        internal HashSet<Expression> Collect(Expression expression)
        {
            collected = new HashSet<Expression>(); Visit(expression);
            return collected;
        }

        public override Expression Visit(Expression expression)
        {
            if (expression != null)
            {
                // The flag is cleared so this node is judged only on its own children, then OR-ed
                // back with the saved value; without this, a rejected earlier sibling would be
                // forgotten. For (1 + 2) * x with x rejected, the set gets 1, 2 and 1 + 2, but not
                // the product.
                bool saved = cannotBeCollected; cannotBeCollected = false; base.Visit(expression);
                if (!cannotBeCollected)
                {
                    if (canBeCollected(expression)) collected.Add(expression);
                    else cannotBeCollected = true;
                }

                cannotBeCollected |= saved;
            }

            return expression;
        }
    }
}
