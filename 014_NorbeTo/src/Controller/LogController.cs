namespace NorbeTo.Controller {
    using System;
    using System.IO;
    /// <summary>
    /// The log of one packing run: "&lt;identifier&gt; - &lt;version&gt;.log" in the folder the tool is
    /// installed in, started anew for each run.
    /// </summary>
    public class LogController {
        private readonly string _fileName;

        public LogController(string identifier, string version) {
            _fileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, string.Format("{0} - {1}.log", identifier, version));
            File.WriteAllText(_fileName, string.Empty);
        }

        public void Write(string text) {
            File.AppendAllText(_fileName, text + Environment.NewLine);
        }
    }
}
