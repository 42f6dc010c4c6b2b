/*
 * Lists the comparisons a FilterExpression can carry; EqualsParser and RangeParser choose among
 * them and merge tokens that share one.
 */
namespace Misadex.SmartFiltering.Base
{
    /// <summary>
    /// Defines the operators supported.
    /// </summary>
    public enum Operator
    {
        Equals,
        NotEquals,
        GreaterThan,
        GreaterThanOrEqual,
        LessThan,
        LessThanOrEqual,
        StartsWith,
        EndsWith,
        Like,
        BetweenIncluding,
        BetweenExcluding
    }
}
