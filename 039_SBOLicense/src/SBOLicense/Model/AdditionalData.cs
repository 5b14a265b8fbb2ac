/*
 * Carries a maintenance period as two dates that outside code can read but only this assembly can
 * set, using the same accessor and constructor-hook pattern as LicenseComponent.
 */
using System;

namespace SBOLicense.Model
{
    public partial class AdditionalData
    {
        /// <summary>
        /// Unset dates stay DateTime.MinValue, and nothing ensures that maintenanceFrom comes
        /// before maintenanceTo.
        /// </summary>
        private DateTime maintenanceFrom;
        private DateTime maintenanceTo;

        public DateTime MaintenanceFrom
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return maintenanceFrom;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal set
            {
                maintenanceFrom = value;
            }
        }

        public DateTime MaintenanceTo
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return maintenanceTo;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal set
            {
                maintenanceTo = value;
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public AdditionalData()
        {
            InitializeInstance(this);
        }

        /// <summary>
        /// This is the partial hook the constructor calls; without an implementation, the call is
        /// dropped.
        /// </summary>
        static partial void InitializeInstance(AdditionalData instance);
    }
}
