/*
 * Turns range tokens written as start..end into FilterExpression objects. The constructor splits a
 * token at its dots and records which ends are present, Parse maps that to an operator, and the
 * static Parse merges tokens that map to the same operator by appending their values. An absent
 * end makes the range open: only a start gives GreaterThanOrEqual, and only an end gives
 * LessThanOrEqual.
 */
namespace Misadex.SmartFiltering.Base
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;

    public class RangeParser
    {
        /// <summary>
        /// Set by decideType only when that side of the range has non-blank text; otherwise it
        /// stays null.
        /// </summary>
        private string start { get; set; }
        private string end { get; set; }

        private readonly RangeTypes _rangeType;

        public string FieldName { get; set; }
        public Type ValueType { get; set; }

        /// <summary>
        /// Needs at least one token, as First() throws on an empty list. Merged values are joined
        /// flat: closed ranges "1..2" and "5..6" become one BetweenIncluding with values {1, 2, 5,
        /// 6}.
        /// </summary>
        public static List<FilterExpression> Parse(List<Token> expressions, string fieldName)
        {
            var range = new RangeParser(expressions.First().TokenString, fieldName, expressions.First().FieldType);
            var finalExpressions = new List<FilterExpression> { range.Parse() };

            for (int i = 1; i < expressions.Count; i++)
            {
                range = new RangeParser(expressions[i].TokenString, fieldName, expressions[i].FieldType);
                var innerExpression = range.Parse();
                var finalExpression = finalExpressions.Find(p => p.Operator == innerExpression.Operator);
                if (finalExpression == null)
                {
                    finalExpressions.Add(innerExpression);
                    continue;
                }
                var innerExpressionList = new List<object>();
                innerExpressionList.AddRange(finalExpression.Values);
                innerExpressionList.AddRange(innerExpression.Values);
                finalExpression.Values = innerExpressionList.ToArray();
            }

            return finalExpressions;
        }

        /// <summary>
        /// Throws ArgumentException during construction if the token has no ".." or has blank text
        /// on both sides.
        /// </summary>
        public RangeParser(string token, string fieldName, Type valueType)
        {
            _rangeType = this.decideType(token);
            FieldName = fieldName;
            ValueType = valueType;
        }

        private RangeTypes decideType(string token)
        {
            // Both groups are greedy, so the split falls at the last "..": "1..2..3" gives start
            // "1..2" and end "3". Captured text is not trimmed, so "10 .. 20" keeps its spaces.
            var m = Regex.Match(token, @"(?<START>.*)\.\.(?<END>.*)");
            if (!m.Success)
            {
                throw new ArgumentException("Token must contain .., and either start or end of range (or both)", "token");
            }

            // Whitespace-only text counts as absent, so "  ..5" is a NoStart range.
            var hasStart = m.Groups["START"].Success && !string.IsNullOrWhiteSpace(m.Groups["START"].Value);
            var hasEnd = m.Groups["END"].Success && !string.IsNullOrWhiteSpace(m.Groups["END"].Value);

            if (hasStart)
            {
                this.start = m.Groups["START"].Value;
            }
            if (hasEnd)
            {
                this.end = m.Groups["END"].Value;
            }

            if (hasStart && hasEnd)
            {
                return RangeTypes.ClosedRange;
            }

            if (hasStart)
            {
                return RangeTypes.NoEnd;
            }

            if (hasEnd)
            {
                return RangeTypes.NoStart;
            }

            // Reached for ".." alone or with only whitespace around it.
            throw new ArgumentException("Token must contain .., and either start or end of range (or both)", "token");
        }

        public FilterExpression Parse()
        {
            switch (this._rangeType)
            {
                case RangeTypes.ClosedRange:
                    return this.parseClosedRange();
                case RangeTypes.NoEnd:
                    return this.parseNoEnd();
                case RangeTypes.NoStart:
                    return this.parseNoStart();
                // Not reached while decideType returns only the three listed kinds.
                default:
                    throw new ArgumentException("Cannot calculate the range-type");
            }
        }

        private FilterExpression parseClosedRange()
        {
            return new FilterExpression(Operator.BetweenIncluding, this.ValueType, new string[] { this.start, this.end }, FieldName);
        }

        private FilterExpression parseNoEnd()
        {
            return new FilterExpression(Operator.GreaterThanOrEqual, this.ValueType, new string[] { this.start }, FieldName);
        }

        private FilterExpression parseNoStart()
        {
            return new FilterExpression(Operator.LessThanOrEqual, this.ValueType, new string[] { this.end }, FieldName);
        }

        private enum RangeTypes
        {
            ClosedRange,
            NoEnd,
            NoStart
        }
    }
}
