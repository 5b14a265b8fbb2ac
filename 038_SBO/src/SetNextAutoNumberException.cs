/*
 * Three argument-free exceptions, one for each precondition of setting the next auto number: the
 * form must be in add mode, must have BrowseBy set and must not be a system form.
 */
using System;
namespace SBO
{
    public class SetNextAutoNumberNotInAddModeException : Exception
    {
        public SetNextAutoNumberNotInAddModeException() : base("Can't SetNextAutoNumber on a form that is not in add mode") { }
    }

    public class SetNextAutoNumberNoBrowseByException : Exception
    {
        public SetNextAutoNumberNoBrowseByException() : base("Can't SetNextAutoNumber on a form that does not have the BrowseBy property set") { }
    }

    public class SetNextAutoNumberSystemFormException : Exception
    {
        public SetNextAutoNumberSystemFormException() : base("Can't SetNextAutoNumber on a system form") { }
    }
}
