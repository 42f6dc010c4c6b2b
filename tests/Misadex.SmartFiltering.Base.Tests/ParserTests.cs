/*
 * Uses xUnit to test the filtering pipeline from raw input to filter expressions. Tokenizer splits
 * and classifies input, EqualsParser, RangeParser and CalculatorParser build expressions from the
 * tokens, and TokensToExpressions groups those expressions per field. The Tokens helper turns the
 * tokenizer's result into a list so that tests can pass and index it. Every test checks only
 * outcomes: token strings, token kinds, operators, value types and values.
 */
namespace Misadex.SmartFiltering.Base.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Xunit;

    public class ParserTests
    {
        private static List<Token> Tokens(string input, Type valueType)
        {
            return new Tokenizer(input, valueType).Parse().ToList();
        }

        [Fact]
        public void TokenizerSplitsDropsEmptyPiecesAndClassifies()
        {
            // The input splits on "|" into four pieces, and the empty piece between "||" is
            // dropped, so three tokens remain.
            var tokens = new Tokenizer("18..30||>=5|10+5", typeof(int)).Parse();

            Assert.Equal(new[] { "18..30", ">=5", "10+5" }, tokens.Select(p => p.TokenString));
            Assert.Equal(new[] { TokenType.Range, TokenType.Equals, TokenType.Calculator }, tokens.Select(p => p.TokenType));
            Assert.All(tokens, p => Assert.Equal(typeof(int), p.FieldType));
        }

        /// <summary>
        /// The Calculator kind depends on the field type: "10+5" is Calculator only for int. For
        /// string and DateTime it stays Equals, a letter inside the sum keeps it Equals, and ".."
        /// marks a Range even on a string field.
        /// </summary>
        [Theory]
        [InlineData("10+5", typeof(int), TokenType.Calculator)]
        [InlineData("10+5", typeof(string), TokenType.Equals)]
        [InlineData("10+5", typeof(DateTime), TokenType.Equals)]
        [InlineData("1..5", typeof(string), TokenType.Range)]
        [InlineData("10a+5", typeof(int), TokenType.Equals)]
        [InlineData("105", typeof(int), TokenType.Equals)]
        public void TokenizerClassifiesEachPiece(string input, Type valueType, TokenType expected)
        {
            Assert.Equal(expected, new Tokenizer(input, valueType).Parse().Single().TokenType);
        }

        [Fact]
        public void TokenizerCleansPiecesAndTakesOtherSeparators()
        {
            // The expected string shows the backslash doubled, "%", "_", "[" and "]" each prefixed
            // with a backslash, the parentheses removed and everything from the semicolon on
            // removed.
            Assert.Equal(@"\\a\%\_\[x\]y", new Tokenizer(@"\a%_[x](y);DROPTABLE", typeof(string)).Parse().Single().TokenString);
            // Passing "," as the separator replaces "|", so "2|3" stays one piece.
            Assert.Equal(new[] { "1", "2|3" }, new Tokenizer("1,2|3", typeof(int), ",").Parse().Select(p => p.TokenString));
        }

        [Fact]
        public void EqualsParserJoinsTheValuesOfTokensWithTheSameOperator()
        {
            // Tokens are grouped by operator in the order each operator first appears. Each group
            // keeps its values in token order, with the "<" taken off.
            var expressions = new EqualsParser().Parse(Tokens("Jo*|<5|Ann*|<7", typeof(string)), "Name");

            Assert.Equal(new[] { Operator.Like, Operator.LessThan }, expressions.Select(p => p.Operator));
            Assert.All(expressions, p => Assert.Equal("Name", p.PropertyName));
            Assert.Equal(new object[] { "Jo*", "Ann*" }, expressions[0].Values);
            Assert.Equal(new object[] { "5", "7" }, expressions[1].Values);
        }

        [Theory]
        [InlineData("<>5", Operator.NotEquals, "5")]
        [InlineData("<= 5", Operator.LessThanOrEqual, "5")]
        [InlineData(">=5", Operator.GreaterThanOrEqual, "5")]
        [InlineData(">5", Operator.GreaterThan, "5")]
        [InlineData("<5", Operator.LessThan, "5")]
        [InlineData("5*", Operator.Like, "5*")]
        [InlineData("5", Operator.Equals, "5")]
        public void EqualsParserPicksTheOperator(string input, Operator expected, string value)
        {
            // This overload parses one raw string instead of a token list.
            var expression = new EqualsParser().Parse(input, "Age", typeof(int));

            Assert.Equal(expected, expression.Operator);
            // A Like pattern such as "5*" is not a number, so its expression carries string as the
            // value type, while every other operator keeps the field's type. The "<= 5" row shows
            // that the space after the operator is trimmed.
            Assert.Equal(expected == Operator.Like ? typeof(string) : typeof(int), expression.ValueType);
            Assert.Equal(new object[] { value }, expression.Values);
        }

        [Fact]
        public void RangeParserJoinsSeveralRanges()
        {
            // Both closed ranges join into one BetweenIncluding expression whose values are flat
            // pairs (18, 30, 40, 50). The open range "60.." becomes a separate GreaterThanOrEqual
            // expression.
            var expressions = RangeParser.Parse(Tokens("18..30|60..|40..50", typeof(int)), "Age");

            Assert.Equal(new[] { Operator.BetweenIncluding, Operator.GreaterThanOrEqual }, expressions.Select(p => p.Operator));
            Assert.Equal(new object[] { "18", "30", "40", "50" }, expressions[0].Values);
            Assert.Equal(new object[] { "60" }, expressions[1].Values);
        }

        [Theory]
        [InlineData("18..30", Operator.BetweenIncluding, new object[] { "18", "30" })]
        [InlineData("18..", Operator.GreaterThanOrEqual, new object[] { "18" })]
        [InlineData("..30", Operator.LessThanOrEqual, new object[] { "30" })]
        public void RangeParserTellsTheRangeKinds(string token, Operator expected, object[] values)
        {
            var expression = new RangeParser(token, "Age", typeof(int)).Parse();

            Assert.Equal(expected, expression.Operator);
            Assert.Equal(values, expression.Values);
        }

        [Theory]
        [InlineData("..")]
        [InlineData("18")]
        public void RangeParserRefusesATokenWithoutAnEnd(string token)
        {
            // The constructor checks the token itself, so the exception comes before Parse: ".."
            // has neither end, and "18" has no "..".
            Assert.Throws<ArgumentException>(() => new RangeParser(token, "Age", typeof(int)));
        }

        [Fact]
        public void TokensToExpressionsGivesOneExpressionPerFieldAndKindOfToken()
        {
            var expressions = TokensToExpressions.ToExpressions(new Dictionary<string, List<Token>>
            {
                { "Age", Tokens("18..30|5", typeof(int)) },
                { "Name", Tokens("Ann|Bo|1..5", typeof(string)) },
            });

            // The expected order follows the fields, and within each field the order in which each
            // kind of token first appears.
            Assert.Equal(new[] { "Age", "Age", "Name", "Name" }, expressions.Select(p => p.PropertyName));
            Assert.Equal(new[] { Operator.BetweenIncluding, Operator.Equals, Operator.Equals, Operator.BetweenIncluding }, expressions.Select(p => p.Operator));
            Assert.Equal(new object[] { "Ann", "Bo" }, expressions[2].Values);
        }

        [Fact]
        public void TokensToExpressionsWorksOutCalculatorInput()
        {
            // The tokenizer escapes "%" as "\%", and CalculatorParser removes the backslash before
            // DataTable.Compute, so "10%3" becomes 1. The sums come back as ints and all share one
            // Equals expression.
            var expression = TokensToExpressions.ToExpressions(new Dictionary<string, List<Token>> { { "Qty", Tokens("10+5|-3|10%3|7*6", typeof(int)) } }).Single();

            Assert.Equal(Operator.Equals, expression.Operator);
            Assert.Equal(typeof(int), expression.ValueType);
            Assert.Equal(new object[] { 15, -3, 1, 42 }, expression.Values);
        }

        /// <summary>
        /// This subclass exists only to reach FormatInput through Parse.
        /// </summary>
        private class QuotingParser : InputParser
        {
            public QuotingParser(string input, Type valueType)
                : base(input, "Name", valueType)
            {
            }

            public override string Parse() => FormatInput(OriginalInput);

            public override string[] ParseToArray() => throw new NotSupportedException();
        }

        [Fact]
        public void InputParserDoublesQuotesAndQuotesAllButNumbers()
        {
            // A single quote is doubled and the text is wrapped in quotes. A decimal counts as
            // numeric and stays bare, while DateTime does not count as numeric.
            Assert.Equal("'O''Hara'", new QuotingParser("O'Hara", typeof(string)).Parse());
            Assert.Equal("5", new QuotingParser("5", typeof(decimal)).Parse());
            Assert.False(InputParser.IsNumericType(typeof(DateTime)));
        }
    }
}
