using System;
using System.Windows.Forms;
using NorbeTo.View;

namespace NorbeTo
{
    internal static class Program
    {
        /// <summary>
        /// The first argument, when given, is a packer project (.bppf) that the window opens at start.
        /// </summary>
        [STAThread]
        private static void Main(string[] args)
        {
            Application.Run(new InternalMain(args.Length > 0 ? args[0] : null));
        }
    }
}
