using System;
using System.IO;
using System.Threading;
using Xunit;
using static Tests.B1Search.SearchData;

namespace Tests.B1Search
{
    /// <summary>Web search types open the search site's address with the term.</summary>
    [Collection("Addon")]
    public class WebSearchTests : IClassFixture<SearchData>
    {
        [Fact]
        public void WebSearchTypeOpensTheSiteWithTheTerm()
        {
            // The browser: opening an address the system cannot open runs a program found on the path
            // under the address's name; this one writes down the address.
            var bin = Folder("browser");
            var page = Path.Combine(bin, "http:", "www.google.com", "search?q=Alfa");
            Directory.CreateDirectory(Path.GetDirectoryName(page));
            File.WriteAllText(page, "#!/bin/sh\necho \"$0\" > \"" + bin + "/opened.txt\"\n");
            System.Diagnostics.Process.Start("chmod", "+x \"" + page + "\"").WaitForExit();
            Environment.SetEnvironmentVariable("PATH", bin + ":" + Environment.GetEnvironmentVariable("PATH"));

            CloseAll("BOY_63_02");
            Run("set BOY_63_01 BOY_2 Alfa");
            Assert.DoesNotContain("BOY_63_02", Run("select BOY_63_01 BOY_3 16"));
            var opened = Path.Combine(bin, "opened.txt");
            for (int i = 0; i < 50 && !File.Exists(opened); i++) Thread.Sleep(100);
            Assert.EndsWith("/http://www.google.com/search?q=Alfa", File.ReadAllText(opened).Trim());
        }
    }
}
