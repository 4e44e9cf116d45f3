/*
 * Provides process-wide static logging and sequence-diagram output. The setters choose the
 * outputs, and Open then creates the numbered files in the working directory. Log, Lgl and Seq
 * each write a line under their own lock and flush after every line, and Close closes the writers.
 * The setters only affect files if they run before Open, because Open reads the flags once; until
 * a writer exists, its field stays null and writes to that file are skipped.
 */
using System;
using System.IO;
using System.Runtime.Remoting.Contexts;

namespace TsmRTE {
    [Synchronization]
    public class Tsm {

        public static void SetLogConsole(bool bLogConsole) {
            mbLogConsole = bLogConsole;
        }

        public static void SetLogFile(bool bLogFile) {
            mbLogFile = bLogFile;
        }

        public static void SetLogLevel(int iLevel) {
            mLogLevel = iLevel;
        }

        public static void SetSeqFile(bool bSeqFile) {
            mbSeqFile = bSeqFile;
        }

        // static data for logging
        static bool mbLogConsole = false;
        static bool mbLogFile = true;
        static StreamWriter mLogWriter = null;
        static Object mLogLock = new Object();
        /// <summary>
        /// Lgl writes a message only when its level is at most this value, so the default of 1 lets
        /// levels 0 and 1 through.
        /// </summary>
        static int mLogLevel = 1;
        static bool mbSeqFile = true;
        static StreamWriter mSeqWriter = null;
        static Object mSeqLock = new Object();
        /// <summary>
        /// Holds the last id handed out by SeqClass; ids start at 1, so a SeqId of 0 means a class
        /// never registered.
        /// </summary>
        static int mSeqClassId = 0;

        public static void Assert(bool bCondition) {
            if (false == bCondition) {
                // Reports the stack to the console and the log but does not throw, so execution
                // continues after a failed assert.
                Console.WriteLine("ASSERT @ " + System.Environment.StackTrace);
                Log("ASSERT @ " + System.Environment.StackTrace);
            }
        }

        public static void Open() {
            string sTismFile;
            if (mbLogFile) {
                sTismFile = FreeTismFile("Log");
                // FileMode.Create would overwrite, but FreeTismFile has already picked a name that
                // did not exist.
                FileStream fout = new FileStream(sTismFile, FileMode.Create, FileAccess.Write, FileShare.Write);
                mLogWriter = new StreamWriter(fout);
            }

            if (mbSeqFile) {
                sTismFile = FreeTismFile("Seq");
                FileStream fout = new FileStream(sTismFile, FileMode.Create, FileAccess.Write, FileShare.Write);
                mSeqWriter = new StreamWriter(fout);
                // The header line is written first, before any class or call records.
                Seq("TismTool, Sequence Diagrams");
            }
        }

        public static void Log(string s) {
            lock (mLogLock) {
                if (null != mLogWriter) {
                    mLogWriter.WriteLine(s);
                    mLogWriter.Flush();
                }
                if (mbLogConsole) {
                    Console.WriteLine(s);
                }
            }
        }

        public static void Lgl(int iLevel, string s) {
            if (iLevel <= mLogLevel) {
                Log(s);
            }
        }

        public static int SeqClass(string s) {
            int iSeqClassId;
            // The increment is done under the lock so concurrent callers get distinct ids; the Seq
            // write takes the lock separately, so class lines may not appear in id order.
            lock (mSeqLock) { iSeqClassId = ++mSeqClassId; }
            Seq("Class," + s + "," + iSeqClassId);
            return iSeqClassId;
        }

        public static void Seq(string s) {
            lock (mSeqLock) {
                if (null != mSeqWriter) {
                    mSeqWriter.WriteLine(s);
                    mSeqWriter.Flush();
                }
            }
        }

        public static void ShowException(string s, Exception e) {
            Console.WriteLine(e.Message);
            // Logged at level 1, so with SetLogLevel(0) only the console line appears.
            Lgl(1, e.Message);
            Lgl(1, s + " : " + e.StackTrace);
        }

        public static void Close() {
            if (null != mLogWriter) { mLogWriter.Close(); }
            if (null != mSeqWriter) { mSeqWriter.Close(); }
        }

        // find a free Tism file name
        static string FreeTismFile(string sName) {
            // Counts up from 1 until a name is free; for example, if TismLog_0001.txt and
            // TismLog_0002.txt exist, this returns TismLog_0003.txt.
            string sTismFile; int iCount = 0;
            do {
                iCount++;
                // The {1,4:D4} format pads the counter to four digits; from 10000 on, names get
                // five digits.
                sTismFile = string.Format("Tism{0}_{1,4:D4}.txt", sName, iCount);
            } while (true == File.Exists(sTismFile));
            return sTismFile;
        }

        // show after a call
        public static void ReportBox(string s) {
            // Writes to the console only, not to the log file.
            Console.WriteLine("Report: " + s);
        }
    }
}
