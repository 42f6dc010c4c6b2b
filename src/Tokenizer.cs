/*
 * Splits raw filter input on a separator into Token values, escaping or removing some characters
 * in each piece and classing it as range, arithmetic or plain comparison. The kind is decided on
 * the uncleaned piece, while the cleaned text is what the token stores.
 */
namespace Misadex.SmartFiltering.Base
{
    using System;
    using System.Linq;
    using System.Text.RegularExpressions;

    public class Tokenizer
    {
        private static readonly char[] operators = new[] { '+', '-', '/', '%', '*' };

        private string tokenSeperator { get; set; }

        private string originalInput { get; set; }

        private Type valueType { get; set; }

        public Tokenizer(string input, Type valueType, string tokenSeperator = "|")
        {
            this.tokenSeperator = tokenSeperator;
            this.originalInput = input;
            this.valueType = valueType;
        }

        public Token[] Parse()
        {
            // Empty pieces are dropped, so "a||b" yields two tokens and an empty input yields
            // none.
            return this.originalInput.Split(new[] { this.tokenSeperator }, StringSplitOptions.RemoveEmptyEntries)
                              .Select(p => new Token
                                               {
                                                   TokenString = cleanTokenString(p),
                                                   TokenType = this.calculateTokenType(p),
                                                   FieldType = this.valueType
                                               }).ToArray();
        }

        /// <summary>
        /// This is used for removing unfortunate characters
        /// </summary>
        private static string cleanTokenString(string token)
        {
            // Backslashes are doubled first so that the backslashes added before %, _, [ and ] are
            // not doubled again; parentheses and semicolons are removed.
            var cleanToken = token.Replace("\\", "\\\\")
                                  .Replace("%", "\\%")
                                  .Replace("_", "\\_")
                                  .Replace("[", "\\[")
                                  .Replace("]", "\\]")
                                  .Replace("(", "")
                                  .Replace(")", "")
                                  .Replace(";", "")
                                  .Replace("DROP", "")
                                  .Replace("TABLE", "");
            
            return cleanToken;
        }

        private TokenType calculateTokenType(string token)
        {
            // Checked first, so "1..5" is a range even for a numeric field.
            if (token.Contains(".."))
            {
                return TokenType.Range;
            }

            if (this.valueType != typeof(string) && this.valueType != typeof(DateTime))
            {
                // Needs at least one operator and nothing but digits and operators: "10-2" and
                // "-5" qualify, while "10" and "1.5" do not.
                if (token.Any(p => operators.Contains(p)) && Regex.IsMatch(token, @"^[0-9*/+%-]+$"))
                {
                    return TokenType.Calculator;
                }
            }

            return TokenType.Equals;
        }
    }
}
