/*
 * Converts tokens collected per field into FilterExpression objects, handing each field's tokens
 * to the parser for their kind.
 */
namespace Misadex.SmartFiltering.Base
{
    using System.Collections.Generic;
    using System.Linq;

    public static class TokensToExpressions
    {
        public static List<FilterExpression> ToExpressions(Dictionary<string, List<Token>> tokens)
        {
            var filterExpressions = new List<FilterExpression>();
            // Each field's tokens are grouped by TokenType, giving one pair per field and kind, so
            // no group is empty and First() below finds its kind; an empty dictionary returns an
            // empty list.
            foreach (var pair in tokens.SelectMany(field => field.Value.GroupBy(p => p.TokenType), (field, group) => new KeyValuePair<string, List<Token>>(field.Key, group.ToList())))
            {
                switch (pair.Value.First().TokenType)
                {
                    case TokenType.Equals:
                        filterExpressions.AddRange(new EqualsParser().Parse(pair.Value, pair.Key));
                        break;
                    case TokenType.Range:
                        filterExpressions.AddRange(RangeParser.Parse(pair.Value, pair.Key));
                        break;
                    case TokenType.Calculator:
                        filterExpressions.Add(CalculatorParser.Parse(pair.Value, pair.Key));
                        break;
                }
            }
            return filterExpressions;
        }
    }
}
