using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace SBO.QuariFen.Control
{
    /// <summary>
    /// Finds the process that started the add-on (the client), so the add-on can stop when it dies.
    /// </summary>
    public static class ParentProcessController
    {
        /// <summary>
        /// Laid out as the system's PROCESS_BASIC_INFORMATION.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct ParentProcessUtilities
        {
            internal IntPtr Reserved1;
            internal IntPtr PebBaseAddress;
            internal IntPtr Reserved2;
            internal IntPtr Reserved3;
            internal IntPtr UniqueProcessId;
            internal IntPtr InheritedFromUniqueProcessId;

            [DllImport("ntdll.dll")]
            private static extern int NtQueryInformationProcess(IntPtr processHandle, int processInformationClass,
                ref ParentProcessUtilities processInformation, int processInformationLength, out int returnLength);

            /// <summary>
            /// Process id of the parent; throws when it cannot be read.
            /// </summary>
            internal static int GetParentProcess()
            {
                if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                {
                    // "pid (name) state ppid ...": the parent id follows the state after the name.
                    return int.Parse(File.ReadAllText("/proc/self/stat").Split(')')[1].Split(' ')[2]);
                }

                var information = new ParentProcessUtilities();
                int returnLength;
                var status = NtQueryInformationProcess(Process.GetCurrentProcess().Handle, 0, ref information, Marshal.SizeOf(information), out returnLength);
                if (status != 0)
                {
                    throw new Win32Exception(status);
                }
                return information.InheritedFromUniqueProcessId.ToInt32();
            }
        }
    }
}
