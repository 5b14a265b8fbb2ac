/*
 * Blocks the calling thread for the whole number of seconds given as text, so " 5 " sleeps 5000
 * ms.
 */
using System;
using System.Threading;

namespace UniversalFunctions.Functions.Macro.Control
{
    public static class SleepController
    {
        public static void SleepCommand(string arguments)
        {
            var seconds = Convert.ToInt32(arguments.Trim());
            Thread.Sleep(seconds * 1000);
        }
    }
}
