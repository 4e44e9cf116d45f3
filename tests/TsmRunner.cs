/*
 * Gives each test run a fresh temporary folder, runs a callback in a new AppDomain with that
 * folder as working directory, starts the program as its own process and reads its files with
 * uniform line ends. Test parallelization is switched off for the assembly because the working
 * directory these helpers change belongs to the whole process.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Door.Tests
{
    /// <summary>
    /// Runs the program or the supervisor in a fresh working folder; the supervisor's state is
    /// static, so each run in this process gets its own AppDomain.
    /// </summary>
    public static class TsmRunner
    {
        public static string NewFolder()
        {
            // The Guid in N format is 32 hex digits without hyphens, so every call gets its own
            // folder and files with fixed names never mix.
            string sFolder = Path.Combine(Path.GetTempPath(), "tism-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(sFolder);
            return sFolder;
        }

        public static string InDomain(CrossAppDomainDelegate oRun, object oArgument)
        {
            string sFolder = NewFolder();
            string sCurrent = Environment.CurrentDirectory;
            AppDomainSetup oSetup = new AppDomainSetup();
            oSetup.ApplicationBase = AppDomain.CurrentDomain.BaseDirectory;
            // The new domain uses the test's base directory, so it loads the same assemblies; its
            // static fields start fresh and are dropped on Unload.
            AppDomain oDomain = AppDomain.CreateDomain(sFolder, null, oSetup);

            // The argument is stored before the callback runs, so Argument below can read it
            // inside the domain.
            oDomain.SetData("Argument", oArgument);
            Environment.CurrentDirectory = sFolder;
            try
            {
                oDomain.DoCallBack(oRun);
            }
            finally
            {
                // This is restored in finally, so a failing callback still leaves later tests in
                // the previous folder.
                Environment.CurrentDirectory = sCurrent;
                AppDomain.Unload(oDomain);
            }
            return sFolder;
        }

        public static object Argument
        {
            get { return AppDomain.CurrentDomain.GetData("Argument"); }
        }

        /// <summary>
        /// Starts Door.exe as a user does, under mono where the system is not Windows, and returns
        /// what it printed.
        /// </summary>
        public static string RunDoor(string sFolder, string sArguments)
        {
            string sDoor = typeof(TsmSystem).Assembly.Location;
            ProcessStartInfo oStart = new ProcessStartInfo(sDoor, sArguments);

            if (PlatformID.Unix == Environment.OSVersion.Platform)
            {
                oStart = new ProcessStartInfo("mono", "\"" + sDoor + "\" " + sArguments);
            }
            oStart.WorkingDirectory = sFolder;
            oStart.UseShellExecute = false;
            oStart.RedirectStandardOutput = true;

            using (Process oProcess = Process.Start(oStart))
            {
                // Output is read to its end before waiting, so a full pipe cannot stall the
                // process. The wait allows two minutes, and the run must exit with code 0.
                string sOutput = oProcess.StandardOutput.ReadToEnd();
                Assert.True(oProcess.WaitForExit(120000));
                Assert.Equal(0, oProcess.ExitCode);
                return sOutput;
            }
        }

        public static string Read(string sFolder, string sFile)
        {
            // Line ends become \n so the asserts hold on Windows and elsewhere.
            return File.ReadAllText(Path.Combine(sFolder, sFile)).Replace("\r\n", "\n");
        }
    }
}
