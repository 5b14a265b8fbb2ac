/*
 * Base class for parsed script expressions. Each node keeps the NodeRoot it was parsed under and
 * yields its result through GetValue.
 */
using UniversalFunctions.Functions.Macro.Scripter.Control;

namespace UniversalFunctions.Functions.Macro.Scripter.Model
{
    public abstract class RootExpression
    {
        #region Fields

        protected readonly NodeRoot NodeRoot;

        #endregion

        #region Public Methods

        public abstract Value GetValue();

        #endregion

        #region Constructors

        protected RootExpression(NodeRoot nodeRoot)
        {
            NodeRoot = nodeRoot;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Error text is sent to the owning NodeRoot's log with an 'Error: ' prefix.
        /// </summary>
        protected void Log(string err)
        {
            NodeRoot.Log("Error: " + err);
        }

        #endregion
    }
}
