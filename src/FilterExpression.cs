namespace Misadex.SmartFiltering.Base
{
    using System;

    /// <summary>
    /// A filter on one property: an operator with its values.
    /// </summary>
    public class FilterExpression
    {
        public FilterExpression(Operator @operator, Type valueType, object[] values, string propertyName)
        {
            Operator = @operator;
            ValueType = valueType;
            Values = values;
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
        /// Gets or sets the values.
        /// </summary>
        public object[] Values { get; set; }

        /// <summary>
        /// Gets or sets the property name.
        /// </summary>
        public string PropertyName { get; set; }
    }
}
