/*
 * Pairs a product identifier with its version under a code.
 */
using System;

namespace SBO.QuariFen.Model
{
    public class AddonVersion
    {
        public string Code { get; set; }

        /// <summary>
        /// ProductIdentifier and Version are assigned only in the constructor, while Code stays
        /// publicly settable.
        /// </summary>
        public string ProductIdentifier { get; private set; }

        public Version Version { get; private set; }

        public AddonVersion(string code, string productIdentifier, Version version)
        {
            Code = code;
            ProductIdentifier = productIdentifier;
            Version = version;
        }
    }
}
