/*
 * Starts example.dll under dotnet, writes all the input lines to its stdin at once, and returns
 * what it printed on stdout. Stderr is returned through log.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace fenbevan.Tests
{
    /// <summary>Runs the example as a user does: the lines go to its stdin; what it shows comes back.</summary>
    internal static class Example
    {
        public static string Run(params string[] lines) => Run(out _, lines);

        public static string Run(out string log, params string[] lines)
        {
            var start = new ProcessStartInfo("dotnet", "exec " + Path.Combine(AppContext.BaseDirectory, "example.dll"))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            using Process process = Process.Start(start);
            // Stderr is read in the background while stdout is read to its end, so a full pipe
            // cannot stall the process. Closing stdin tells the example that input is over.
            var error = process.StandardError.ReadToEndAsync();
            process.StandardInput.Write(string.Join("\n", lines) + "\n");
            process.StandardInput.Close();
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            log = error.Result;
            return output;
        }
    }
}
