/*
 * Event data carrying one integer, the change in width passed at construction.
 */
using System;

namespace SBO.DI.External.Model
{
    public class ModeEventArgs : EventArgs
    {
        public ModeEventArgs(int changeInWidth)
        {
            ChangeInWidth = changeInWidth;
        }

        public int ChangeInWidth { get; set; }
    }
}
