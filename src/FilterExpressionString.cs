namespace Misadex.SmartFiltering.Base
{
    using System;

    /// <summary>
    /// String representation of a filter.
    /// </summary>
    public class FilterExpressionString
    {
        /// <summary>
        /// Operator is not set here and keeps the default Equals until it is assigned.
        /// </summary>
        public FilterExpressionString(Type valueType, string propertyName)
        {
            ValueType = valueType;
            PropertyName = propertyName;
        }

        /// <summary>
        /// Gets or sets the operator.
        /// </summary>
        public Operator Operator { get; set; }

        /// <summary>
        /// Gets or sets the value type.
        /// </summary>
        public Type ValueType { get; set; }

        /// <summary>
        /// Gets or sets the property name.
        /// </summary>
        public string PropertyName { get; set; }
    }
}
