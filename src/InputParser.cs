namespace Misadex.SmartFiltering.Base
{
    using System;

    /// <summary>
    /// Used for converting input strings to a expression that can
    /// be passed on to the <see cref="ParserAdapter"/>.
    /// </summary>
    public abstract class InputParser
    {
        /// <summary>
        /// Parses the field's input to a filter-expression.
        /// </summary>
        /// <returns>A string containing the filter-expression.</returns>
        public abstract string Parse();

        /// <summary>
        /// Parses the field's input to a array of filter-expressions.
        /// </summary>
        /// <returns>A string containing the filter-expressions.</returns>
        public abstract string[] ParseToArray();

        /// <summary>
        /// The input from the field, unchanged.
        /// </summary>
        protected string OriginalInput { get; set; }

        /// <summary>
        /// The field's name.
        /// </summary>
        protected string FieldName { get; set; }

        /// <summary>
        /// The .Net Valuetype that should be used.
        /// </summary>
        protected Type ValueType { get; set; }

        /// <summary>
        /// Secures and parses the user's input.
        /// </summary>
        /// <param name="input">The original input.</param>
        /// <param name="fieldName">The corresponding field's name.</param>
        /// <param name="valueType">The value-type that should be used.</param>
        protected InputParser(string input, string fieldName, Type valueType)
        {
            // Every single quote is doubled, so O'Brien is stored as O''Brien. OriginalInput never
            // holds the raw input after construction.
            OriginalInput = input;

            //clean up any SQL
            OriginalInput = OriginalInput.Replace("'", "''");

            FieldName = fieldName;
            ValueType = valueType;
        }

        /// <summary>
        /// Formats the final input.
        /// </summary>
        /// <param name="input">The input that should be formatted.</param>
        protected string FormatInput(string input)
        {
            // Numeric types are emitted bare and every other type is quoted: 42 stays 42, while
            // abc becomes 'abc'.
            if (IsNumericType(ValueType))
            {
                return input;
            }
            return string.Format("'{0}'", input);
        }

        /// <summary>
        /// Tells if a type is numeric or not.
        /// </summary>
        /// <param name="o">The type to check.</param>
        /// <returns>Whether or not the type was numeric or not.</returns>
        public static bool IsNumericType(Type o)
        {
            // Only these primitive numeric codes count. Boolean, Char, DateTime, String, nullable
            // types (Object) and a null type (Empty) all return false.
            switch (Type.GetTypeCode(o))
            {
                case TypeCode.Byte:
                case TypeCode.SByte:
                case TypeCode.UInt16:
                case TypeCode.UInt32:
                case TypeCode.UInt64:
                case TypeCode.Int16:
                case TypeCode.Int32:
                case TypeCode.Int64:
                case TypeCode.Decimal:
                case TypeCode.Double:
                case TypeCode.Single:
                    return true;
                default:
                    return false;
            }
        }
    }
}
