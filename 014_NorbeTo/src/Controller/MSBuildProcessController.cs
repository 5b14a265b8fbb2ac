namespace NorbeTo.Controller {
    using System.Diagnostics;
    using System.IO;
    using System.Runtime.InteropServices;
    /// <summary>
    /// Builds the add-on solution in Release into the given folder and writes the build output to the
    /// log. A failed build leaves the folder without the add-on's libraries.
    /// </summary>
    public static class MSBuildProcessController {
        public static void MsBuildProcess(string solution, string outputFolder, LogController log, bool is64Bit) {
            Directory.CreateDirectory(outputFolder);
            string arguments = string.Format("\"{0}\" /t:Rebuild /p:Configuration=Release /p:OutDir=\"{1}\"", solution, outputFolder);
            if (is64Bit)
                arguments += " /p:PlatformTarget=x64";

            // The framework's own MSBuild stands beside the runtime; where there is none (Mono), the
            // .NET SDK's is used, which restores packages first.
            string msBuild = Path.Combine(RuntimeEnvironment.GetRuntimeDirectory(), "MSBuild.exe");
            var startInfo = File.Exists(msBuild)
                ? new ProcessStartInfo(msBuild, arguments)
                : new ProcessStartInfo("dotnet", "msbuild -restore " + arguments);
            startInfo.UseShellExecute = false;
            startInfo.CreateNoWindow = true;
            startInfo.RedirectStandardOutput = true;

            log.Write(startInfo.FileName + " " + startInfo.Arguments);
            using (Process process = Process.Start(startInfo)) {
                log.Write(process.StandardOutput.ReadToEnd());
                process.WaitForExit();
                log.Write("Exit code: " + process.ExitCode);
            }
        }
    }
}
