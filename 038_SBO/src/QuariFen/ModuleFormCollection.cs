/*
 * Holds module forms with at most one instance per runtime type. Add keys on the type's full name
 * and silently drops a second instance of a type already held. The name list and form list grow
 * together, and enumeration yields forms in the order they were added.
 */
using System.Collections.Generic;

namespace SBO.QuariFen
{
    public class ModuleFormCollection : IEnumerable<IModuleForm>
    {
        private readonly List<string> _registeredModuleForms;
        private readonly List<IModuleForm> _forms;

        public ModuleFormCollection()
        {
            this._registeredModuleForms = new List<string>();
            this._forms = new List<IModuleForm>();
        }

        public void Add(IModuleForm item)
        {
            var formName = item.GetType().FullName;
            if (this.Exist(formName) == false)
            {
                this._forms.Add(item);
                this._registeredModuleForms.Add(formName);
            }
        }

        /// <summary>
        /// Takes the full type name, such as SBO.QuariFen.View.FeedbackForm.
        /// </summary>
        public bool Exist(string moduleFormFullName)
        {
            return this._registeredModuleForms.Contains(moduleFormFullName);
        }

        public IEnumerator<IModuleForm> GetEnumerator()
        {
            return this._forms.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this._forms.GetEnumerator();
        }
    }
}
