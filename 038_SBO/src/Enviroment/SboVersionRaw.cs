/*
 * Maps a fixed list of numeric codes to named members, each with a display text in its Description
 * attribute. The values are explicit and rise strictly in declaration order, so a plain numeric
 * comparison of two members matches their order in the list. Any int can be cast to this type, but
 * only the listed codes have a name: for other codes Enum.IsDefined returns false and ToString
 * returns the digits.
 */
using System.ComponentModel;

namespace SBO.Enviroment
{
    /// <summary>
    /// Each member is tied to its number, not its position, so inserting a member leaves the
    /// existing values unchanged. Comparisons stay correct only if a new value keeps the ascending
    /// order.
    /// </summary>
    public enum SboVersionRaw
    {
        /// <summary>
        /// The codes are not contiguous. This group runs 800175, 800178, 800180, 800181, so casting
        /// 800176 gives an unnamed value rather than the nearest member.
        /// </summary>
        [Description("Sbo2007AVersionSp00Pl30")]
        Sbo2007ASp00Pl30 = 800175,
        [Description("Sbo2007AVersionSp00Pl42")]
        Sbo2007ASp00Pl42 = 800178,
        [Description("Sbo2007AVersionSp00Pl45")]
        Sbo2007ASp00Pl45 = 800180,
        [Description("Sbo2007AVersionSp00Pl46")]
        Sbo2007ASp00Pl46 = 800181,
        [Description("Sbo2007ASp01Pl05")]
        Sbo2007ASp01Pl05 = 800230,
        [Description("Sbo2007ASp01Pl06")]
        Sbo2007ASp01Pl06 = 800231,
        [Description("Sbo2007ASp01Pl07")]
        Sbo2007ASp01Pl07 = 800232,
        [Description("Sbo2007ASp01Pl08")]
        Sbo2007ASp01Pl08 = 800233,
        [Description("Sbo2007ASp01Pl09")]
        Sbo2007ASp01Pl09 = 800234,
        [Description("Sbo2007ASp01Pl11")]
        Sbo2007ASp01Pl11 = 800235,
        [Description("Sbo2007ASp01Pl12")]
        Sbo2007ASp01Pl12 = 800236,
        [Description("Sbo2007ASp01Pl13")]
        Sbo2007ASp01Pl13 = 800238,
        [Description("Sbo2007ASp01Pl14")]
        Sbo2007ASp01Pl14 = 800240,
        [Description("Sbo2007ASp01Pl15")]
        Sbo2007ASp01Pl15 = 800241,
        [Description("Sbo2007ASp01Pl16")]
        Sbo2007ASp01Pl16 = 800242,
        /// <summary>
        /// ToString on a member returns its name, such as Sbo88Sp00Pl03. The text shown here comes
        /// only from reading the DescriptionAttribute, so code that stores or parses versions
        /// should use the name or the number.
        /// </summary>
        [Description("Sbo2008Sp00Pl01")]
        Sbo88Sp00Pl01 = 880220,
        [Description("Sbo2008Sp00Pl01")]
        Sbo88Sp00Pl03 = 880222,
        [Description("Sbo2008Sp00Pl01")]
        Sbo88Sp00Pl04 = 880223,
        [Description("Sbo2008Sp00Pl01")]
        Sbo88Sp00Pl05 = 880224,
        [Description("Sbo2008Sp00Pl01")]
        Sbo88Sp00Pl06 = 880225,
        [Description("Sbo2008Sp00Pl01")]
        Sbo88Sp00Pl07 = 880226,
        [Description("Sbo2008Sp00Pl01")]
        Sbo88Sp00Pl08 = 880227,
        [Description("Sbo2008Sp00Pl01")]
        Sbo88Sp00Pl09 = 880228,
        [Description("Sbo2008Sp00Pl01")]
        Sbo88Sp00Pl10 = 880229,
        [Description("Sbo2008Sp00Pl01")]
        Sbo88Sp00Pl12 = 880230,
        [Description("Sbo2008Sp00Pl01")]
        Sbo88Sp00Pl13 = 880231,
        [Description("Sbo2008Sp00Pl01")]
        Sbo88Sp00Pl14 = 880232,
        [Description("Sbo2008Sp00Pl01")]
        Sbo88Sp00Pl15 = 880233,
        [Description("Sbo2008Sp00Pl01")]
        Sbo88Sp00Pl16 = 880234,
        [Description("Sbo2008Sp00Pl01")]
        Sbo88Sp00Pl17 = 880235,
        [Description("Sbo2008Sp00Pl01")]
        Sbo88Sp00Pl18 = 880236,
        [Description("Sbo2008Sp00Pl01")]
        Sbo88Sp00Pl19 = 880237,
        [Description("Sbo2008Sp00Pl01")]
        Sbo88Sp00Pl20 = 880238,
        [Description("Sbo2008Sp00Pl01")]
        Sbo88Sp00Pl21 = 880239,
        /// <summary>
        /// Comparison works across groups: Sbo881Sp00Pl00 is 881305, greater than Sbo88Sp00Pl21 at
        /// 880239, so it ranks later.
        /// </summary>
        [Description("Sbo2008Sp00Pl00")]
        Sbo881Sp00Pl00 = 881305,
        [Description("Sbo2008Sp00Pl01")]
        Sbo881Sp00Pl01 = 881307,
        [Description("Sbo2008Sp00Pl02")]
        Sbo881Sp00Pl02 = 881309,
        [Description("Sbo2008Sp00Pl03")]
        Sbo881Sp00Pl03 = 881311,
        [Description("Sbo2008Sp00Pl04")]
        Sbo881Sp00Pl04 = 881312,
        [Description("Sbo2008Sp00Pl05")]
        Sbo881Sp00Pl05 = 881313,
        [Description("Sbo2008Sp00Pl06")]
        Sbo881Sp00Pl06 = 881314,
        [Description("Sbo2008Sp00Pl07")]
        Sbo881Sp00Pl07 = 881315,
        [Description("Sbo2008Sp00Pl08")]
        Sbo881Sp00Pl08 = 881316,
        [Description("Sbo2008Sp00Pl09")]
        Sbo881Sp00Pl09 = 881317,
        [Description("Sbo2008Sp00Pl10")]
        Sbo881Sp00Pl10 = 881319,
        [Description("Sbo2008Sp00Pl11")]
        Sbo881Sp00Pl11 = 881321,
        [Description("Sbo2008Sp00")]
        Sbo882Sp00Pl00 = 882061,
        [Description("Sbo2008Sp00Pl01")]
        Sbo882Sp00Pl01 = 882062,
        [Description("Sbo2008Sp00Pl02")]
        Sbo882Sp00Pl02 = 882063,
        [Description("Sbo2008Sp00Pl03")]
        Sbo882Sp00Pl03 = 882064,
        [Description("Sbo2008Sp00Pl04")]
        Sbo882Sp00Pl04 = 882066,
        [Description("Sbo2008Sp00Pl05")]
        Sbo882Sp00Pl05 = 882067,
        [Description("Sbo2008Sp00Pl06")]
        Sbo882Sp00Pl06 = 882068,
        /// <summary>
        /// Pl06H2 takes 882069, between Pl06 at 882068 and Pl07 at 882070, so it sorts after the
        /// first and before the second.
        /// </summary>
        [Description("Sbo2008Sp00Pl06H2")]
        Sbo882Sp00Pl06H2 = 882069,
        [Description("Sbo2008Sp00Pl07")]
        Sbo882Sp00Pl07 = 882070,
        [Description("Sbo2008Sp00Pl08")]
        Sbo882Sp00Pl08 = 882071,
        [Description("Sbo2008Sp00Pl09")]
        Sbo882Sp00Pl09 = 882072,
        [Description("Sbo2008Sp00Pl10")]
        Sbo882Sp00Pl10 = 882073,
        /// <summary>
        /// This is the last and highest value; any code above 900046 casts to an unnamed value.
        /// </summary>
        [Description("Sbo2008Sp00Pl00")]
        Sbo90Pl00 = 900046
    }
}
