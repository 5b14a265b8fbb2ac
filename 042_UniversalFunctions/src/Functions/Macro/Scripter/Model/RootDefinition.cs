/*
 * Holds one named definition for the macro scripter: its name, its RootExpression, whether it is a
 * declaration or a condition, and its line. Only the expression can change after construction.
 */
namespace UniversalFunctions.Functions.Macro.Scripter.Model 
{
    public class RootDefinition
    
    {
        public string Name { get; private set; }
        public RootExpression Expression { get; private set; }
        public bool IsDeclare { get; private set; }
        public bool IsCondition { get; private set; }
        public int Line { get; private set; }

        public RootDefinition(string name, RootExpression expression, bool isDeclare, bool isCondition, int line)
        {
            Name = name;
            IsDeclare = isDeclare;
            Expression = expression;
            IsCondition = isCondition;
            Line = line;
        }

        /// <summary>
        /// A declaration kept in DataStore, such as a STORE value.
        /// </summary>
        public RootDefinition(string name, RootExpression expression)
            : this(name, expression, true, false, 0)
        {
        }

        #region Public

        /// <summary>
        /// Replaces the stored expression; name, flags and line stay as constructed.
        /// </summary>
        public void UpdateExpression(RootExpression getExpression)
        {
            Expression = getExpression;
        }

        #endregion
    }
}
