/*
 * Carries one command parameter: its name, value, size and parameter type. Name, Value and Size
 * stay writable after construction, but ParameterType can only be set by the constructor.
 */
namespace SBO.DataAccess
{
    #region Using Directives
    using System;

    #endregion Using Directives

    public class DataLayerCommandParameter : IDataLayerCommandParameter

    {
        #region Properties

        public string Name { get; set; }

        public object Value { get; set; }

        public int Size { get; set; }

        public DataLayerCommandParameterType ParameterType { get; private set; }

        #endregion Properties

        #region Constructors and Destructors

        public DataLayerCommandParameter(string name, object value, Int32 size, DataLayerCommandParameterType type)
        {
            ParameterType = type;
            Name = name;
            Value = value;
            Size = size;
        }

        #endregion Constructors and Destructors
    }
}
