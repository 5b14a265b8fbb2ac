/*
 * Pairs a reflected PropertyInfo with its B1BusinessObjectPropertyInformation, both settable; the
 * other four members are get-only.
 */
using System;
using System.Reflection;

namespace SBO.DI.BusinessObjectGenerators.Common
{
    internal interface IB1BusinessObjectPropertyMap
    {
        PropertyInfo PropertyInfo { get; set; }

        B1BusinessObjectPropertyInformation B1BusinessObjectPropertyInformation { get; set; }

        string UdfUid { get; }

        B1ValueType ValueType { get; }

        Int32 TypeAsInteger { get; }

        Boolean Validate { get; }
    }
}
