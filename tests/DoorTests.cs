/*
 * Runs the built program as a separate process in fresh folders and checks what it prints and the
 * sequence and log files it writes. The first test uses default switches; the second runs several
 * switch sets one after another in one folder, so the file numbers depend on which earlier runs
 * wrote files.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace Door.Tests
{
    /// <summary>
    /// The door check as a user runs it: Door.exe in an empty folder.
    /// </summary>
    public class DoorTests
    {
        [Fact]
        public void DoorCheckVerifiesTheModel()
        {
            string sFolder = TsmRunner.NewFolder();

            TsmRunner.RunDoor(sFolder, "");

            string sSeq = TsmRunner.Read(sFolder, "TismSeq_0001.txt");
            string sLog = TsmRunner.Read(sFolder, "TismLog_0001.txt");
            Assert.Equal("C,Open,1,2,C", sSeq.Split('\n').First(s => s.StartsWith("C,")));
            Assert.Contains("\nC,CbOpened,2,1,I,1\n", sSeq);
            Assert.Contains("Number of unvisited states     : 0\n", sLog);
            Assert.Contains("Number of unvisited transitions: 0\n", sLog);
            Assert.Contains("Number of rendez-vous errors   : 0\n", sLog);
            Assert.Contains("Number of deadlocks: 0\n", sLog);
            // The line with zero must be absent, so this default run reports a nonzero number of
            // queue overflows.
            Assert.DoesNotContain("Number of queue overflows      : 0\n", sLog);
            // This matches the MaxQueueSizes format: the callback thread's external queue never
            // held an envelope, and its internal queue peaked at three.
            Assert.Contains("\n  0    3  Callback\n", sLog);
        }

        [Fact]
        public void SwitchesChooseTheOutput()
        {
            string sFolder = TsmRunner.NewFolder();

            Assert.Equal("", TsmRunner.RunDoor(sFolder, "-L- -S-"));
            Assert.Empty(Directory.GetFiles(sFolder));

            // The first run wrote no files, so this run writes the 0001 files and the next run's
            // files are numbered 0002.
            Assert.Equal("", TsmRunner.RunDoor(sFolder, "-x -C"));
            Assert.DoesNotContain("Scenario [", TsmRunner.Read(sFolder, "TismLog_0001.txt"));
            Assert.True(File.Exists(Path.Combine(sFolder, "TismSeq_0001.txt")));

            string sOutput = TsmRunner.RunDoor(sFolder, "-l=2 -C+ -S-").Replace("\r\n", "\n");
            Assert.Contains("Scenario [ 2  :  1 ]", sOutput);
            Assert.Equal(sOutput, TsmRunner.Read(sFolder, "TismLog_0002.txt"));
            Assert.False(File.Exists(Path.Combine(sFolder, "TismSeq_0002.txt")));
        }
    }
}
