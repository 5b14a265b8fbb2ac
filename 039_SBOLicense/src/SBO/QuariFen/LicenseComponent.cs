/*
 * Holds the details of one license: status, product name and identifier, validity window, user
 * count and edition. Every property wraps a private field with a public getter and an internal
 * setter, so code outside this assembly can only read values that code inside it has filled in.
 * The constructor hands the new object to a static partial initialization hook. Nothing here
 * checks the values, so each field keeps its type default until it is assigned.
 */
using System;
using SBOLicense;

namespace SBO.QuariFen
{
    public partial class LicenseComponent
    {
        /// <summary>
        /// These backing fields are not validated: until set, the strings are null, the dates are
        /// DateTime.MinValue and numberOfUsers is 0.
        /// </summary>
        private SboLicenseStatus status;
        private string productName;
        private string productIdentifier;
        /// <summary>
        /// Nothing enforces validFrom &lt;= validTo, and an unset pair runs from MinValue to
        /// MinValue.
        /// </summary>
        private DateTime validFrom;
        private DateTime validTo;
        private int numberOfUsers;
        private string edition;

        public SboLicenseStatus Status
        {
            // NoInlining keeps this accessor, like every other one in the class, a real method
            // call that the JIT will not fold into its caller.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return status;
            }
            // The setter is internal, so only code in this assembly can change the status after
            // construction.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal set
            {
                status = value;
            }
        }

        public string ProductName
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return productName;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal set
            {
                productName = value;
            }
        }

        public string ProductIdentifier
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return productIdentifier;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal set
            {
                productIdentifier = value;
            }
        }

        public DateTime ValidFrom
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return validFrom;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal set
            {
                validFrom = value;
            }
        }

        public DateTime ValidTo
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return validTo;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal set
            {
                validTo = value;
            }
        }

        /// <summary>
        /// This is a plain int with no range check, so a zero or negative count is stored as given.
        /// </summary>
        public int NumberOfUsers
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return numberOfUsers;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal set
            {
                numberOfUsers = value;
            }
        }

        public string Edition
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return edition;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal set
            {
                edition = value;
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public LicenseComponent()
        {
            // Runs the initialization hook on the new object before the constructor returns.
            InitializeInstance(this);
        }

        /// <summary>
        /// This void partial method has no body here. If the class gives it no implementation, the
        /// language drops both the declaration and the constructor's call, and only the field
        /// defaults remain.
        /// </summary>
        static partial void InitializeInstance(LicenseComponent instance);
    }
}
