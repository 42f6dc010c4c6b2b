namespace Misadex.SmartFiltering.Base
{
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;

    /// <summary>
    /// Parser for calculator input, such as 10+5: each sum is worked out and its result is the value.
    /// </summary>
    public static class CalculatorParser
    {
        /// <summary>
        /// Parses calculator tokens to one Equals-expression holding each token's result.
        /// </summary>
        public static FilterExpression Parse(List<Token> expressions, string fieldName)
        {
            var table = new DataTable();
            var values = expressions.Select(p => table.Compute(p.TokenString.Replace("\\%", "%"), null)).ToArray();
            return new FilterExpression(Operator.Equals, expressions.First().FieldType, values, fieldName);
        }
    }
}
