/*
 * Holds one piece of split filter input, its detected kind and the field's value type.
 */
namespace Misadex.SmartFiltering.Base
{
    using System;

    public struct Token
    {
        public TokenType TokenType { get; set; }
        public string TokenString { get; set; }
        public Type FieldType { get; set; }

        /// <summary>
        /// Chaining to this() zero-initialises the struct before its auto-properties are assigned.
        /// </summary>
        public Token(string tokenString, TokenType tokenType, Type fieldType)
            : this()
        {
            this.TokenType = tokenType;
            this.TokenString = tokenString;
            this.FieldType = fieldType;
        }

        public override string ToString()
        {
            return string.Format("TType:{0}, FType:{1}, Value:{2}", this.TokenType, FieldType, TokenString);
        }
    }
}
