/*
 * Turns a parsed macro node into the object that runs it by mapping the node's name to a class
 * type. The map is built on first use, ignores case, and covers Script, If, Else, ElseIf, While
 * and UniversalFunction. CreateClassFromNode is the entry point, and every failure is shown on the
 * status bar and returned as null.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UniversalFunctions.Functions.Macro.Scripter.Control;
using UniversalFunctions.Functions.Macro.Scripter.Functions;

namespace UniversalFunctions.Functions.Macro.Scripter.Helpers
{
    public static class LoadClasses
    {
        private static Dictionary<String, Type> _registeredClasses;

        private static void AddClasses()
        {
            _registeredClasses = new Dictionary<String, Type>(StringComparer.InvariantCultureIgnoreCase);
            RegisterClass("Script".ToUpperInvariant(), typeof(Script));
            RegisterClass("If".ToUpperInvariant(), typeof(If));
            RegisterClass("Else".ToUpperInvariant(), typeof(Else));
            RegisterClass("ElseIf".ToUpperInvariant(), typeof(ElseIf));
            RegisterClass("While".ToUpperInvariant(), typeof(While));
            RegisterClass("UniversalFunction".ToUpperInvariant(), typeof(UniversalFunction));
        }

        private static void RegisterClass(string taskName, Type classType)
        {
            _registeredClasses[taskName] = classType;
        }

        private static Root GetTask(NodeRoot node)
        {

            if (_registeredClasses == null)
            {
                AddClasses();
            }

            if (node == null) //Check For Null
            {
                SBO.UI.Notification.StatusbarError("Macro: Node = null, error when parsing");

                return null;
            }
            if(!_registeredClasses.ContainsKey(node.Name.ToUpperInvariant())) 
            {
                SBO.UI.Notification.StatusbarError("Macro: No registered function for " + node.Name);

                return null; 
            }

            ConstructorInfo constructorInfo;
            object classInstance = null;
            try
            {
                // The class needs a constructor that takes the node's exact runtime type; when
                // there is none, GetConstructor returns null, Invoke throws, and the catch reports
                // it.
                constructorInfo = _registeredClasses[node.Name.ToUpperInvariant()].GetConstructor(new[] { node.GetType() });
                classInstance = constructorInfo.Invoke(new object[] { node });
            }
            catch (Exception ex)
            {
                SBO.UI.Notification.StatusbarError(string.Format("Macro: Error instantiating {0}, function {1}, exception: {2}", node.Name, ex.GetType().FullName, ex));
            }
            if (classInstance == null)
            {
                 SBO.UI.Notification.StatusbarError("Macro: Created null");
            }            

            // The cast is outside the try, so a registered type that does not derive from Root
            // throws InvalidCastException to the caller.
            return (Root)classInstance;
        }

        public static Root CreateClassFromNode(NodeRoot node)
        {
            Root myClass = GetTask(node);
            
            // A failure in GetTask has already put a message on the status bar, so this adds a
            // second one.
            if (myClass == null)
            {
                SBO.UI.Notification.StatusbarError("Macro: Node = null, error when parsning");
                return null;
            }            
            return myClass;
        }
    }
}
