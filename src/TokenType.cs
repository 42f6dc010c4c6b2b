namespace Misadex.SmartFiltering.Base
{
    /// <summary>
    /// The differnt token-types
    /// </summary>
    public enum TokenType
    {
        /// <summary>
        /// Tokens are grouped by this value, and each member selects its own parser.
        /// </summary>
        Equals,
        Range,
        Calculator
    }
}
