/*
 * Keeps a process-wide trace of a simulation run. Calls, native triggers and state snapshots are
 * appended to a record list, and error hooks count each kind of problem. Once Enable has been
 * called, those hooks also dump the records and current class states to the log. Every error
 * report writes an X line to the sequence file, and AddCall writes a C line for registered
 * sources. Reset, also run by the static constructor, clears the records and call count and
 * disables dumping, but it leaves the error counters untouched.
 */
using System.Collections.Generic;
using System.Runtime.Remoting.Contexts;
using System.Text;

namespace TsmRTE {
    [Synchronization]
    public class TsmRecorder {
        private static List<string> Records;
        static int NrCalls;
        public static int NumberOfUnhandledFunctions = 0;
        public static int NumberOfUnvisitedStates = 0;
        public static int NumberOfUnvisitedTransitions = 0;
        public static int NumberOfSyncReturnErrors = 0;
        public static int NumberOfQueueOverflows = 0;
        static bool bEnable;
        static string Separator = "============================================================";

        static TsmRecorder() {
            Reset();
        }

        public static int NumberOfRecords { get { return Records.Count; } }
        /// <summary>
        /// Counts only calls where the source or the target is a mock.
        /// </summary>
        public static int NumberOfExtCalls { get { return NrCalls; } }

        public static void Reset() {
            Records = new List<string>();
            NrCalls = 0;
            bEnable = false;
        }

        public static void Enable() {
            bEnable = true;
        }

        public static void AddNative(string sNative) {
            string sRecord = "NaTr: " + sNative;
            Records.Add(sRecord);
        }

        public static void AddCall(string sCall, TsmClass oSource, TsmPort oPort) {
            TsmClass oTarget = oPort.Target;
            string sSource = "'foreign'";
            bool bMock = false;
            int id = -1;
            // A null or unregistered source (SeqId 0) is recorded as 'foreign' and keeps id -1.
            if (null != oSource && 0 < oSource.SeqId) {
                sSource = oSource.FullName();
                bMock = oSource.IsMock;
                id = oSource.SeqId;
            }

            string sRecord = "Call: " + sCall + " @ " + sSource + " -> " + oTarget.FullName();
            Records.Add(sRecord);
            // Only calls involving a mock on either side raise NrCalls.
            if (bMock || oTarget.IsMock) {
                NrCalls++;
            }
            if (0 <= id) {
                // Runs only for registered sources; for example, source SeqId 3 and target SeqId 5
                // give "C,<call>,3,5,<port>".
                Tsm.Seq("C," + sCall + "," + id + "," + oTarget.SeqId + "," + oPort.ToSeq());
            }
        }

        public static void AddStates(string sStates) {
            string sRecord = "States: " + sStates;
            Records.Add(sRecord);
        }

        public static void UnhandledFunction(string sEvent) {
            NumberOfUnhandledFunctions++;
            Show("**** UNHANDLED FUNCTION : " + sEvent);
        }

        public static void UnvisitedState(string sEvent) {
            StringBuilder sb = new StringBuilder();
            NumberOfUnvisitedStates++;
            sb.AppendLine(Separator);
            sb.AppendLine("Unvisited state: " + sEvent);
            Tsm.Log(sb.ToString());
        }

        public static void UnvisitedTransition(string sState, string sEvent) {
            StringBuilder sb = new StringBuilder();
            NumberOfUnvisitedTransitions++;
            sb.AppendLine(Separator);
            sb.AppendLine("@ state: " + sState);
            sb.AppendLine("Unvisited transition: " + sEvent);
            Tsm.Log(sb.ToString());
        }

        public static void SyncReturnError(string sEvent) {
            NumberOfSyncReturnErrors++;
            Show(sEvent);
        }

        public static void QueueOverflow() {
            NumberOfQueueOverflows++;
            Show("**** QUEUE OVERFLOW ");
        }

        public static void Show(string sEvent) {
            // When dumping is disabled only the sequence line is written; the callers have already
            // raised their counters.
            if (bEnable) {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine(Separator);
                sb.AppendLine(sEvent);
                foreach (var Record in Records) {
                    sb.AppendLine(Record);
                }
                sb.Append(TsmSupervisor.SnappedClasses());
                Tsm.Log(sb.ToString());
            }
            Tsm.Seq("X," + sEvent);
        }

        public static void Show(string sEvent, int iNrRecords) {
            if (bEnable) {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine(Separator);
                sb.AppendLine(sEvent);
                // iNrRecords must not exceed Records.Count. For example, with 2 out of 5 records,
                // two lines come before the cycle marker and three after it.
                for (int i = 0; i < iNrRecords; i++) {
                    sb.AppendLine(Records[i]);
                }
                sb.AppendLine("=== start of cycle ===");
                for (int i = iNrRecords; i < Records.Count; i++) {
                    sb.AppendLine(Records[i]);
                }
                sb.AppendLine("Classes:");
                sb.Append(TsmSupervisor.GetCurrentClasses());
                sb.AppendLine("Scenario:");
                sb.Append(TsmSupervisor.GetCurrentScenario());
                Tsm.Log(sb.ToString());
            }
            Tsm.Seq("X," + sEvent);
        }
    }
}
