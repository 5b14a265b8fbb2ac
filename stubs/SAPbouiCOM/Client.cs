// Stand-in for the ERP client's UI API (SAPbouiCOM): the client itself. It holds the one client
// application, prints what the client would show (status bar, message boxes, forms) and takes its
// user's actions as typed commands:
//   menu UID                                  select a menu entry (the client's or the active form's own)
//   open FORMTYPE [KEY]                       open one of the client's forms (showing record KEY)
//   set FORM ITEM [ROW COLUMN] VALUE          type a value into an item or a matrix/grid cell
//   click FORM ITEM [ROW [COLUMN]] [MOD]      click an item, a matrix/grid row or a matrix cell
//   doubleclick FORM ITEM [ROW [COL]] [MOD]   double click an item, a row (row header) or a cell (row 0: column title)
//   select FORM ITEM [ROW COLUMN] VALUE       pick a combo box value (by value or description)
//   key FORM ITEM [ROW COLUMN] CODE [MOD]     press a key (its character code, e.g. 35 End) in an item or a cell
//   rightclick FORM [ITEM [ROW COLUMN]]       right click; prints the context menu, which stays open for
//                                             a following menu command (it closes before any other command)
//   close FORM                                close a form as the user does
//   show FORM                                 print a form's items and values
//   forms                                     list the open forms
//   answer N                                  button N answers the next message box
//   quit                                      end the client (application event shutdown)
// FORM is a form's unique ID or type (the newest form of that type); words with spaces go in
// double quotes. MOD is a modifier key held meanwhile: shift, ctrl or alt (the item events'
// Modifiers). Once the add-on has connected and runs its message loop, lines are read from
// standard input and run on the add-on's UI thread; the end of input acts as quit. Tests run a
// line with Client.Execute and get the printed text back.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

namespace SAPbouiCOM
{
    public static class Client
    {
        private static readonly object Lock = new object();
        private static readonly Queue<int> Answers = new Queue<int>();
        private static Application _application;
        private static StringBuilder _capture;
        private static System.Windows.Forms.Control _uiThread;
        private static bool _readerStarted;

        /// <summary>The one client application (created on first use).</summary>
        public static Application Application
        {
            get
            {
                lock (Lock)
                {
                    return _application ?? (_application = new Application());
                }
            }
        }

        /// <summary>When false, Connect does not read commands from standard input (tests drive the client
        /// through Execute). Default: true unless the setting SBO_CLIENT_STDIN is "0".</summary>
        public static bool ReadStandardInput { get; set; } = Environment.GetEnvironmentVariable("SBO_CLIENT_STDIN") != "0";

        internal static void Connect()
        {
            var application = Application;
            if (!ReadStandardInput || _readerStarted) return;
            _readerStarted = true;
            // Commands run on the thread that connected (the add-on's UI thread) once it runs its
            // message loop: the control marshals each line onto that thread.
            try
            {
                _uiThread = new System.Windows.Forms.Control();
                _uiThread.CreateControl();
                var handle = _uiThread.Handle;
            }
            catch (Exception ex)
            {
                Print("[error] No typed commands: " + ex.Message);
                return;
            }
            System.Windows.Forms.Application.Idle += StartReader;
        }

        private static void StartReader(object sender, EventArgs e)
        {
            System.Windows.Forms.Application.Idle -= StartReader;
            var reader = new Thread(ReadCommands) { IsBackground = true, Name = "Client commands" };
            reader.Start();
        }

        private static void ReadCommands()
        {
            string line;
            while ((line = Console.In.ReadLine()) != null)
            {
                if (line.Trim().Length == 0) continue;
                bool quit = false;
                var command = line;
                _uiThread.Invoke(new Action(() => quit = Run(command)));
                if (quit) return;
            }
            _uiThread.Invoke(new Action(() => Run("quit")));
        }

        /// <summary>Runs one command line as the client's user and returns what the client printed.</summary>
        public static string Execute(string line)
        {
            StringBuilder previous, capture = new StringBuilder();
            lock (Lock)
            {
                previous = _capture;
                _capture = capture;
            }
            try
            {
                Run(line);
                lock (Lock) return capture.ToString();
            }
            finally
            {
                lock (Lock) _capture = previous;
            }
        }

        /// <summary>Prints a line the client shows (from any thread: a worker's lines join the capture).</summary>
        internal static void Print(string text)
        {
            lock (Lock)
            {
                if (_capture != null)
                {
                    _capture.AppendLine(text);
                    return;
                }
            }
            Console.Out.WriteLine(text);
            Console.Out.Flush();
        }

        internal static int TakeAnswer(int defaultButton)
        {
            return Answers.Count > 0 ? Answers.Dequeue() : defaultButton;
        }

        internal static Form OpenSystemForm(string formType, string objectKey)
        {
            return Actions.OpenSystemForm(Application, formType, objectKey);
        }

        /// <summary>Runs a command; true when it was quit.</summary>
        private static bool Run(string line)
        {
            var words = Split(line);
            if (words.Count == 0) return false;
            var application = Application;
            string command = words[0].ToLowerInvariant();
            var args = words.Skip(1).ToList();
            try
            {
                // an open context menu closes when the user does anything but choose one of its entries
                if (command != "menu") Actions.CloseContextMenu();
                switch (command)
                {
                    case "menu":
                        Need(args, 1, "menu UID");
                        try
                        {
                            Actions.Menu(application, args[0]);
                        }
                        finally
                        {
                            Actions.CloseContextMenu();
                        }
                        break;
                    case "open":
                        Need(args, 1, "open FORMTYPE [KEY]");
                        Actions.OpenSystemForm(application, args[0], args.Count > 1 ? args[1] : null);
                        break;
                    case "set":
                    case "select":
                    {
                        Need(args, 3, command + " FORM ITEM [ROW COLUMN] VALUE");
                        var form = FindForm(args[0]);
                        var item = form.Items.Item(args[1]);
                        int row = -1;
                        string column = null;
                        if (args.Count >= 5)
                        {
                            row = ParseRow(args[2]);
                            column = args[3];
                        }
                        Actions.Activate(form);
                        if (command == "set") Actions.Set(form, item, row, column, args[args.Count - 1]);
                        else Actions.Select(form, item, row, column, args[args.Count - 1]);
                        break;
                    }
                    case "click":
                    {
                        int held = Held(args);
                        Need(args, 2, "click FORM ITEM [ROW [COLUMN]] [MOD]");
                        var form = FindForm(args[0]);
                        var item = form.Items.Item(args[1]);
                        Actions.Activate(form);
                        Actions.Click(form, item, args.Count > 2 ? ParseRow(args[2]) : -1, args.Count > 3 ? args[3] : null, true, held);
                        break;
                    }
                    case "doubleclick":
                    {
                        int held = Held(args);
                        Need(args, 2, "doubleclick FORM ITEM [ROW [COLUMN]] [MOD]");
                        var form = FindForm(args[0]);
                        var item = form.Items.Item(args[1]);
                        Actions.Activate(form);
                        Actions.DoubleClick(form, item, args.Count > 2 ? ParseRow(args[2]) : -1, args.Count > 3 ? args[3] : null, held);
                        break;
                    }
                    case "key":
                    {
                        int held = Held(args);
                        Need(args, 3, "key FORM ITEM [ROW COLUMN] CODE [MOD]");
                        var form = FindForm(args[0]);
                        Actions.Activate(form);
                        Actions.Key(form, form.Items.Item(args[1]), args.Count >= 5 ? ParseRow(args[2]) : -1, args.Count >= 5 ? args[3] : "", ParseRow(args[args.Count - 1]), held);
                        break;
                    }
                    case "rightclick":
                    {
                        Need(args, 1, "rightclick FORM [ITEM [ROW COLUMN]]");
                        var form = FindForm(args[0]);
                        Actions.Activate(form);
                        Actions.RightClick(form, args.Count > 1 ? form.Items.Item(args[1]) : null, args.Count > 2 ? ParseRow(args[2]) : -1, args.Count > 3 ? args[3] : "");
                        break;
                    }
                    case "close":
                        Need(args, 1, "close FORM");
                        Actions.UserClose(FindForm(args[0]));
                        break;
                    case "show":
                        Need(args, 1, "show FORM");
                        Print(Display.Form(FindForm(args[0])));
                        break;
                    case "forms":
                        Print(Display.Forms(application));
                        break;
                    case "answer":
                        Need(args, 1, "answer N");
                        Answers.Enqueue(int.Parse(args[0], CultureInfo.InvariantCulture));
                        break;
                    case "quit":
                        application.RaiseAppEvent(BoAppEventTypes.aet_ShutDown);
                        if (_capture == null) System.Windows.Forms.Application.Exit();
                        return true;
                    default:
                        Print("[error] Unknown command: " + command + " (menu, open, set, click, doubleclick, select, key, rightclick, close, show, forms, answer, quit)");
                        break;
                }
            }
            catch (Exception ex)
            {
                var inner = ex is System.Reflection.TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex;
                Print("[error] " + inner.Message);
            }
            return false;
        }

        private static Form FindForm(string uidOrType)
        {
            var form = Application.Forms.Find(uidOrType);
            if (form == null) throw new ClientException("No open form " + uidOrType);
            return form;
        }

        private static int ParseRow(string text)
        {
            return int.Parse(text, CultureInfo.InvariantCulture);
        }

        /// <summary>Takes a held modifier key (shift, ctrl or alt) off the end of the words: its client value, else 0.</summary>
        private static int Held(List<string> args)
        {
            BoModifiersEnum held;
            if (args.Count < 3 || !Enum.TryParse("mt_" + args[args.Count - 1], true, out held)) return 0;
            args.RemoveAt(args.Count - 1);
            return (int)held;
        }

        private static void Need(List<string> args, int count, string usage)
        {
            if (args.Count < count) throw new ClientException("Usage: " + usage);
        }

        /// <summary>Splits a line into words; double quotes keep spaces, "" inside quotes is a quote.</summary>
        internal static List<string> Split(string line)
        {
            var words = new List<string>();
            var word = new StringBuilder();
            bool quoted = false, any = false;
            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];
                if (quoted)
                {
                    if (c == '"' && i + 1 < line.Length && line[i + 1] == '"') { word.Append('"'); i++; }
                    else if (c == '"') quoted = false;
                    else word.Append(c);
                }
                else if (c == '"') { quoted = true; any = true; }
                else if (char.IsWhiteSpace(c))
                {
                    if (any || word.Length > 0) words.Add(word.ToString());
                    word.Clear();
                    any = false;
                }
                else word.Append(c);
            }
            if (any || word.Length > 0) words.Add(word.ToString());
            return words;
        }
    }
}
