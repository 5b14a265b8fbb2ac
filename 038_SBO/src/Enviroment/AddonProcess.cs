/*
 * Reports whether the add-on runs as a 64-bit process, judged by an eight-byte native pointer
 * size.
 */
using System;

namespace SBO.Enviroment
{
    public static class AddonProcess
    {
        public static bool Is64BitProcess
        {
            get
            {
                if (IntPtr.Size == 8)
                {
                    return true;
                }

                return false;
            }
        }
    }
}
