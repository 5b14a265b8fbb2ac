/*
 * Carries the code and the unaltered title of a user-defined object that UserDefinedObjects has
 * just added.
 */
using System;

namespace SBO.DI.Metadata
{
    class UdoAddedEventArgs : EventArgs
    {
        public string Udo { get; private set; }
        public string Description { get; private set; }

        public UdoAddedEventArgs(string udo, string description)
        {
            Udo = udo;
            Description = description;
        }
    }
}
