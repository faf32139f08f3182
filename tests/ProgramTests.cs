/*
 * Runs the built program as a separate process under mono and checks its output file and exit
 * code. Two cases are covered: a readable company file of account names, given either by argument
 * or by QB_COMPANY_FILE, and a missing file that opens an error window.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace QbookCOA.Tests
{
    public class ProgramTests
    {
        static readonly string Dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
        static readonly string Output = Path.Combine(Dir, "accounts.txt");

        // Starts QbookCOA.exe under mono as a user does, with the stand-in compiled into it.
        static Process Start(string companyArgument, string companyVariable = null)
        {
            string exe = typeof(QBFC13Lib.QBSessionManager).Assembly.Location;
            var info = new ProcessStartInfo("mono", $"\"{exe}\" US \"{Output}\" {companyArgument}") { UseShellExecute = false };
            info.EnvironmentVariables["QB_COMPANY_FILE"] = companyVariable;
            return Process.Start(info);
        }

        [Fact]
        public void WritesCountAndFullNames()
        {
            string company = Path.Combine(Dir, "company.txt");
            string[] names = { "Checking", "Utilities:Gas", "Utilities:Water" };
            File.WriteAllLines(company, names);

            // The second start adds no company argument, so the file must come from
            // QB_COMPANY_FILE.
            foreach (var start in new Func<Process>[] { () => Start($"\"{company}\""), () => Start("", company) })
            {
                var run = start();
                run.WaitForExit();
                Assert.Equal(0, run.ExitCode);
                string nl = Environment.NewLine;
                // The count line keeps a space before its newline, and each name, the last
                // included, ends with a newline.
                Assert.Equal("Number of Accounts: 3 " + nl + string.Join(nl, names) + nl, File.ReadAllText(Output));
                // Deleting the output stops the second run from passing on the first run's file.
                File.Delete(Output);
            }
        }

        [Fact]
        public void MistakeShowsMessageAndExitsWithArgumentCount()
        {
            var run = Start($"\"{Path.Combine(Dir, "missing.txt")}\"");
            // xdotool waits for the error window and presses Return to dismiss it so the run can
            // finish.
            Process.Start("xdotool", "search --sync --name \"Something went wrong.\" key Return").WaitForExit(60000);
            Assert.True(run.WaitForExit(60000));
            Assert.Equal(3, run.ExitCode);
            Assert.False(File.Exists(Output));
        }
    }
}
