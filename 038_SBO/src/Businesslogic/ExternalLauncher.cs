/*
 * Starts external programs on a separate thread so the caller does not wait on Process.Start. Each
 * Run overload fills a fresh ThreadClass with either a file name and arguments or a
 * ProcessStartInfo, then runs its StartListener on a new thread. The timeout overload then polls
 * until that thread ends or the limit passes, and reports which happened through its out flag.
 * Startup errors are shown as a message box from the worker thread rather than thrown to the
 * caller.
 */
using System;
using System.Diagnostics;
using System.Threading;

namespace SBO.Businesslogic
{
    public class ExternalLauncher
    {
        public static void Run(string fileName, string arguments)
        {
            ThreadClass threadClass = new ThreadClass();
            threadClass.SetData(fileName, arguments);
            ThreadStart threadStart = new ThreadStart(threadClass.StartListener);
            // The thread is not marked as background, so it keeps the application alive until
            // StartListener returns.
            Thread thread = new Thread(threadStart);
            thread.Start();
        }

        public static void Run(ProcessStartInfo psi, bool waitForExit, int timeoutInMiliseconds, out bool timeout)
        {
            timeout = false;
            
            ThreadClass threadClass = new ThreadClass();
            threadClass.SetData(psi, waitForExit);
            ThreadStart threadStart = new ThreadStart(threadClass.StartListener);
            Thread thread = new Thread(threadStart);
            DateTime startTime = DateTime.Now;
            thread.Start();

            // This loop polls without sleeping. With a 5000 ms limit and a thread still running,
            // it exits once more than 5000 ms have passed and sets timeout, but the thread and the
            // process keep running.
            while (thread.IsAlive && !timeout)
            {
                if ((DateTime.Now - startTime).TotalMilliseconds > timeoutInMiliseconds)
                {
                    timeout = true;
                }
            }
        }

        public static void Run(string fileName)
        {
            // Passing string.Empty makes StartListener take the Process.Start(fileName) branch.
            Run(fileName, string.Empty);
        }

    }

    internal class ThreadClass
    {
        private string _fileName;
        private string _arguments;

        private ProcessStartInfo _psi;

        private bool _waitUntilExit;

        internal void StartListener()
        {
            try
            {
                if (_psi != null)
                {
                    Process p = Process.Start(_psi);
                    if (_waitUntilExit)
                    {
                        do
                        {

                        } while (!p.HasExited);
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(_arguments))
                    {
                        Process.Start(_fileName, _arguments);
                    }
                    else
                    {
                        Process.Start(_fileName);
                    }
                }
            }
            catch (Exception e)
            {
                UI.Notification.MessageBox(e.Message);
            }
        }

        public void SetData(string fileName, string arguments)
        {
            _fileName = fileName;
            _arguments = arguments;

        }
        public void SetData(ProcessStartInfo psi, bool waitUntilExit)
        {
            _psi = psi;
            _waitUntilExit = waitUntilExit;
        }

    }
}
