/*
 * Turns comparison and equality tokens into FilterExpression objects. The list overload runs each
 * token through the string overload, which picks an operator from the text's leading symbols. It
 * then folds tokens with the same operator into one expression, so a field gets at most one
 * expression per operator.
 */
namespace Misadex.SmartFiltering.Base
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Parser for more simple input:
    /// Such as Equals (=), Like, Greater Than, Less Than.
    /// </summary>
    public class EqualsParser
    {
        /// <summary>
        /// Needs at least one token, as First() throws on an empty list. Example: tokens "5", "7"
        /// and "&gt;9" give Equals {5, 7} and GreaterThan {9}.
        /// </summary>
        public List<FilterExpression> Parse(List<Token> expressions, string fieldName)
        {
            var finalExpressions = new List<FilterExpression> { this.Parse(expressions.First().TokenString, fieldName, expressions.First().FieldType) };

            for (int i = 1; i < expressions.Count; i++)
            {
                var innerExpression = this.Parse(expressions[i].TokenString, fieldName, expressions[i].FieldType);
                var finalExpression = finalExpressions.Find(p => p.Operator == innerExpression.Operator);
                if (finalExpression == null)
                {
                    finalExpressions.Add(innerExpression);
                    continue;
                }
                // The matching expression already in the list is updated in place, with its old
                // values first and the new ones after.
                var innerExpressionList = new List<object>();
                innerExpressionList.AddRange(finalExpression.Values);
                innerExpressionList.AddRange(innerExpression.Values);
                finalExpression.Values = innerExpressionList.ToArray();
            }

            return finalExpressions;
        }

        /// <summary>
        /// Prefixes are tested on the raw input, while the value is cut from the trimmed input and
        /// trimmed again, so "&lt;= 10" yields "10".
        /// </summary>
        public FilterExpression Parse(string input, string fieldName, Type valueType)
        {
            //check for not-equals first (disregard the * check)
            if (input.StartsWith("<>") && !input.Contains("*"))
            {
                return new FilterExpression(Operator.NotEquals, valueType, new object[] { input.Trim().Substring(2).Trim() }, fieldName);
            }

            //check for less-than-equals first
            if (input.StartsWith("<="))
            {
                return new FilterExpression(Operator.LessThanOrEqual, valueType, new object[] { input.Trim().Substring(2).Trim() }, fieldName);
            }

            //check for greater-than-equals first
            if (input.StartsWith(">="))
            {
                return new FilterExpression(Operator.GreaterThanOrEqual, valueType, new object[] { input.Trim().Substring(2).Trim() }, fieldName);
            }

            //check for greater-than first
            if (input.StartsWith(">"))
            {
                // The two-character forms are tested above because "<" and ">" would also match
                // them and leave "=" in the value.
                return new FilterExpression(Operator.GreaterThan, valueType, new object[] { input.Trim().Substring(1).Trim() }, fieldName);
            }

            //check for less-than
            if (input.StartsWith("<"))
            {
                return new FilterExpression(Operator.LessThan, valueType, new object[] { input.Trim().Substring(1).Trim() }, fieldName);
            }

            //check for like
            if (input.Contains("*"))
            {
                // A value with "*" is kept whole, stars included, and typed as string whatever the
                // field type.
                return new FilterExpression(Operator.Like, typeof(string), new object[] { input }, fieldName);
            }

            //simple case, equal
            return new FilterExpression(Operator.Equals, valueType, new object[] { input }, fieldName);
        }
    }
}
