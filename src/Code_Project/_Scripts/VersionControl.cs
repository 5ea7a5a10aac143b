// The revision of the project's SVN working copy, for the build description (Content_Manager.SetBuildDescription).
using System;
using System.Diagnostics;

public static class VersionControl
{
    //Asks the svn client for the working copy revision; empty when there is no client or working copy
    public static string GetSVNRepoVersion()
    {
        try
        {
            ProcessStartInfo startInfo = new ProcessStartInfo("svn", "info --show-item revision")
            {
                WorkingDirectory = System.IO.Directory.Exists(Content_Manager.projectPath) ? Content_Manager.projectPath : Environment.CurrentDirectory,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
                CreateNoWindow = true
            };

            using (Process process = Process.Start(startInfo))
            {
                string output = process.StandardOutput.ReadToEnd().Trim();
                process.WaitForExit(5000);
                return process.ExitCode == 0 ? output : "";
            }
        }
        catch (Exception)
        {
            return "";
        }
    }
}
