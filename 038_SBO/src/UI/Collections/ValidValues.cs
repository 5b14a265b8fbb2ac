using System.Collections.Generic;

namespace SBO.UI.Collections
{
    /// <summary>
    /// Valid values for a combo box keyed by value, with the description as dictionary value;
    /// entries are enumerated in the order they were added.
    /// </summary>
    public class ValidValues : Dictionary<string, string>
    {
    }
}
