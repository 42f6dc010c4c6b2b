/*
 * Reads the command-line arguments in groups of three, tokenizes each input against the named .NET
 * type and prints every filter expression built from the tokens of all fields. Any exception ends
 * the run with its message and exit code 1.
 */
namespace Misadex.SmartFiltering.Example
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Misadex.SmartFiltering.Base;

    /// <summary>
    /// Arguments in threes: field name, .NET type name, input. Prints one line per filter expression.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            try
            {
                var tokens = new Dictionary<string, List<Token>>();
                // A trailing group of fewer than three arguments is ignored, and a later group
                // with the same field name replaces the earlier one.
                for (int i = 0; i + 2 < args.Length; i += 3)
                {
                    // Passing true makes Type.GetType throw for an unknown type name, which
                    // reaches the catch below.
                    var fieldTokens = new Tokenizer(args[i + 2], Type.GetType(args[i + 1], true)).Parse().ToList();
                    if (fieldTokens.Count > 0)
                    {
                        tokens[args[i]] = fieldTokens;
                    }
                }

                foreach (var expression in TokensToExpressions.ToExpressions(tokens))
                {
                    Console.WriteLine("{0} {1} {2} [{3}]", expression.PropertyName, expression.Operator, expression.ValueType.FullName, string.Join(", ", expression.Values));
                }
                return 0;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return 1;
            }
        }
    }
}
