/*
 * Lists the major release levels a caller can name, each with a display text in its Description
 * attribute. No values are given, so they are numbered from 0 in declaration order; inserting a
 * member shifts every later number.
 */
using System.ComponentModel;

namespace SBO.Enviroment
{
    public enum SboVersionMajor
    {
        /// <summary>
        /// Unknown gets 0, so default(SboVersionMajor) and an unset field both read as Unknown.
        /// </summary>
        [Description("Unknown")]
        Unknown,
        [Description("2004 A")]
        Sbo2004A,
        [Description("2004 B")]
        Sbo2004B,
        [Description("2004 C")]
        Sbo2004C,
        [Description("2005 A SP0")]
        Sbo2005ASp0,
        [Description("2005 A SP1")]
        Sbo2005ASp1,
        [Description("2005 B")]
        Sbo2005B,
        [Description("2007 A")]
        Sbo2007A,
        [Description("2007 B")]
        Sbo2007B,
        [Description("2007 ASP1")]
        Sbo2007ASp1,
        [Description("2008 8.8")]
        Sbo88,
        [Description("2008 8.8 SP1")]
        Sbo881,
        [Description("2008 8.8 SP2")]
        Sbo882,
        [Description("Sbo90 Sp00")]
        Sbo90
    }
}
