/*
 * Drives a set of registered model threads one step at a time from a single supervisor thread, so
 * that which thread or native call proceeds next is chosen by the exploration rather than by
 * thread timing. Threads report their state through SetState, which wakes the supervisor through a
 * trigger semaphore and, for message and RV2 waits, parks the thread until Continue releases it.
 * Verify searches scenarios depth first: each scenario is a list of release, native and choice
 * items that is replayed after a Reset, snapshotted, checked against earlier snapshots and, if
 * new, extended with every enabled next step. Simulate walks random paths instead, taking one
 * enabled step per loop. Initialise must run first, since it registers the supervisor and starts
 * the callback thread.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting.Contexts;
using System.Text;
using System.Threading;

// The supervisor handles the serialization of the execution of a Tism specification, 
// that is, interactions to the outside are determined by model driven choices rather
// then environment driven choices. The supervisor allows safe handling off scenarios.

namespace TsmRTE
{
    [Synchronization]
	public class TsmSupervisor
	{
        //******************************************************************************
        #region CONSTRUCTING

        static TsmTriggerSem mTriggerSem = new TsmTriggerSem();
        /// <summary>
        /// mThreadId gives each registration a sequential id starting at 0. mTriggerSem is released
        /// by every reported wait, so CheckAllThreadsWaiting can check the thread states again.
        /// </summary>
        static int mThreadId = 0;
        /// <summary>
        /// Holds only ordinary THREAD entries, keyed by their System.Threading.Thread; the
        /// supervisor and callback thread are kept in MyThreadData and CbThreadData instead.
        /// </summary>
        static Dictionary<Thread, TsmThreadData> mThreadDatas = new Dictionary<Thread, TsmThreadData>();

        /// <summary>
        /// The supervisor registers the calling thread as SUPERVISOR before the callback thread is
        /// created, and Prepare comes before Run. SetState and the thread scans read CbThreadData,
        /// which only a CB_THREAD registration sets.
        /// </summary>
        public static void Initialise()
        {
            Tsm.Open();

            mActivity = new TsmActivity();
            Register(null, TsmThreadType.SUPERVISOR);

            mCbThread = new TsmCbThread();
            mCbThread.Prepare();
            mCbThread.Run();
        }

        /// <summary>
        /// Halts and then ceases the callback thread before closing Tsm, the reverse of the
        /// start-up order in Initialise.
        /// </summary>
        public static void Terminate()
        {
            mCbThread.Halt();
            mCbThread.Cease();

            Tsm.Close();
        }
        
        #endregion
        //******************************************************************************
        #region THREAD INTERACTION

        static TsmActivity mActivity;
        /// <summary>
        /// GetIntQueue, Announce and Abandon only forward to these objects, so they need Initialise
        /// to have run first.
        /// </summary>
        static TsmCbThread mCbThread;

        public static TsmIntQueue GetIntQueue()
        {
            return mCbThread.IntQueue;
        }

        public static void Announce()
        {
            mActivity.Announce();
        }

        public static void Abandon()
        {
            mActivity.Abandon();
        }
        
        #endregion
        //******************************************************************************
        #region THREAD STATES

        static TsmThreadData MyThreadData;
        /// <summary>
        /// Both are set by Register. CbThreadData is read without a check by SetState,
        /// AllThreadsWaiting, Reset and the snapshot code, so it must be set before any of them
        /// runs.
        /// </summary>
        static TsmThreadData CbThreadData;

        public static int Register(TsmThread oTsmThread)
        {
            return Register(oTsmThread, TsmThreadType.THREAD);
        }

        /// <summary>
        /// A null oTsmThread registers the calling thread itself, as Initialise does for the
        /// supervisor. The duplicate check looks only at the map, so only THREAD entries are
        /// guarded against double registration; a second SUPERVISOR or CB_THREAD registration
        /// replaces the stored record. Example: the first three registrations receive ids 0, 1 and
        /// 2 in call order.
        /// </summary>
        public static int Register(TsmThread oTsmThread, TsmThreadType eType)
        {
            TsmThreadData oThreadData;
            Thread lThread;

            if (null != oTsmThread)
            {
                lThread = oTsmThread.Thread;
            }
            else
            {
                lThread = Thread.CurrentThread;
            }

            if (mThreadDatas.ContainsKey(lThread))
                throw new TsmException("TismBUG: Doubly registered thread");

            oThreadData = new TsmThreadData();
            oThreadData.Type = eType;
            oThreadData.ThreadId = mThreadId++;
            oThreadData.TsmThread = oTsmThread;
            oThreadData.State = TsmThreadState.RUNNING;

            switch (oThreadData.Type)
            {
                case TsmThreadType.SUPERVISOR:
                    MyThreadData = oThreadData;
                    break;
                case TsmThreadType.CB_THREAD:
                    CbThreadData = oThreadData;
                    break;
                case TsmThreadType.THREAD:
                    mThreadDatas[lThread] = oThreadData;
                    break;
            }

            // This id is the one GetThreadStates prints.
            return oThreadData.ThreadId;
        }

        public static void SetState(Thread oThread)
        {
            SetState(oThread, TsmThreadState.RUNNING);
        }

        public static void SetState(TsmThreadState eState)
        {
            SetState(Thread.CurrentThread, eState);
        }

        /// <summary>
        /// A thread calls this to report its own state change. The callback thread is recognised by
        /// comparison with CbThreadData; any other thread must be in the map, or a TsmException is
        /// thrown. The supervisor is never stored in the map, so a call from the supervisor thread
        /// throws "Unregistered thread".
        /// </summary>
        public static void SetState(Thread lThread, TsmThreadState eState)
        {
            TsmThreadData oThreadData;

            if (lThread == CbThreadData.TsmThread.Thread)
            {
                oThreadData = CbThreadData;
            }
            else
            {
                if (!mThreadDatas.ContainsKey(lThread))
                    throw new TsmException("TismBUG: Unregistered thread");

                oThreadData = mThreadDatas[lThread];
            }
            
            // The state is stored before the semaphore is released, so the supervisor already sees
            // it in its next AllThreadsWaiting check.
            oThreadData.State = eState;
            switch (oThreadData.Type)
            {
                // A supervisor record accepts no reported state: every listed state throws.
                case TsmThreadType.SUPERVISOR:
                    switch (oThreadData.State)
                    {
                        case TsmThreadState.RUNNING:
                        case TsmThreadState.INTERRUPTED:
                            throw new TsmException("TismBUG: Supervisor should not report");
                        case TsmThreadState.WAITING_MSG:
                        case TsmThreadState.WAITING_RV:
                        case TsmThreadState.WAITING_RV2:
                            throw new TsmException("TismBUG: Supervisor should not wait");
                    }
                    break;
                case TsmThreadType.CB_THREAD:
                case TsmThreadType.THREAD:
                    switch (oThreadData.State)
                    {
                        case TsmThreadState.RUNNING:
                            break;
                        // Release wakes the supervisor; Pause then blocks this thread in
                        // TriggerWait until the supervisor picks it and calls Continue. In
                        // between, the thread is flagged as waiting but not yet blocked, which is
                        // why CheckAllThreadsWaiting also waits for WaitSleepJoin.
                        case TsmThreadState.WAITING_MSG:
                            // Supervisor is waiting for signal while every thread is waiting  
                            mTriggerSem.Release();
                            Pause(oThreadData);
                            break;
                        // Only the supervisor is woken. The thread is not parked in TriggerWait,
                        // so Continue never releases it; Reset frees WAITING_RV threads with
                        // Interrupt instead.
                        case TsmThreadState.WAITING_RV:
                            // Supervisor is waiting for signal while every thread is waiting  
                            mTriggerSem.Release();
                            break;
                        // Parked like WAITING_MSG. GetThreadDataRV2 picks such threads up, and the
                        // supervisor releases them without treating them as a branching point.
                        case TsmThreadState.WAITING_RV2:
                            // Supervisor is waiting for signal while every thread is waiting  
                            mTriggerSem.Release();
                            Pause(oThreadData);
                            break;
                        // An interrupted thread goes back to RUNNING, so AllThreadsWaiting counts
                        // it as busy again.
                        case TsmThreadState.INTERRUPTED:
                            oThreadData.State = TsmThreadState.RUNNING;
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns only when the system is quiescent. Phase one blocks on the semaphore and checks
        /// again after each release until no thread is flagged RUNNING. Phase two polls every
        /// millisecond until each such thread is actually blocked at the OS level, which closes the
        /// gap between a thread setting its flag and entering TriggerWait. The supervisor is
        /// checked in neither phase.
        /// </summary>
        private static void CheckAllThreadsWaiting()
        {
            while (!AllThreadsWaiting())
            {
                mTriggerSem.WaitOne();
            }

            while (!AllThreadsSleeping())
            {
                Thread.Sleep(1);
            }
        }

        /// <summary>
        /// Only the callback thread and the map entries count; with no THREAD entries the result
        /// depends on the callback thread alone. Any state other than RUNNING counts as waiting.
        /// </summary>
        private static bool AllThreadsWaiting()
        {
            if (TsmThreadState.RUNNING == CbThreadData.State)
                return false;

            foreach (KeyValuePair<Thread, TsmThreadData> kvp in mThreadDatas)
            {
                TsmThreadData oThreadData = kvp.Value;
                if (TsmThreadState.RUNNING == oThreadData.State)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Reads the OS thread state. WaitSleepJoin also covers sleeps and joins, so this confirms
        /// only that each thread is blocked, not where it is blocked.
        /// </summary>
        private static bool AllThreadsSleeping()
        {
            if (CbThreadData.TsmThread.Thread.ThreadState != System.Threading.ThreadState.WaitSleepJoin)
                return false;

            foreach (KeyValuePair<Thread, TsmThreadData> kvp in mThreadDatas)
            {
                TsmThreadData oThreadData = kvp.Value;
                if (oThreadData.TsmThread.Thread.ThreadState != System.Threading.ThreadState.WaitSleepJoin)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Builds a header line, then one "Thread &lt;id&gt; Type &lt;type&gt; State &lt;state&gt;"
        /// line each for the supervisor, the callback thread and every map entry, in enumeration
        /// order.
        /// </summary>
        private static string GetThreadStates(string sHeader)
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendLine(sHeader);

            sb.AppendLine("Thread " + MyThreadData.ThreadId + 
                          " Type " + MyThreadData.Type + 
                          " State " + MyThreadData.State);
            
            sb.AppendLine("Thread " + CbThreadData.ThreadId + 
                          " Type " + CbThreadData.Type +
                          " State " + CbThreadData.State);

            using (Dictionary<Thread, TsmThreadData>.Enumerator oEnumerator = mThreadDatas.GetEnumerator())
            {
                while (oEnumerator.MoveNext())
                {
                    KeyValuePair<Thread, TsmThreadData> kvp = oEnumerator.Current;

                    TsmThreadData oThreadData = kvp.Value;

                    sb.AppendLine("Thread " + oThreadData.ThreadId + 
                                  " Type " + oThreadData.Type + 
                                  " State " + oThreadData.State);
                }
            }

            return sb.ToString();
        }
        
        #endregion
        //******************************************************************************
        #region NATIVES

        static Dictionary<TsmClass, TsmNativeLists> Natives = new Dictionary<TsmClass, TsmNativeLists>();

        /// <summary>
        /// Natives maps each class to its currently enabled native indices, split by sign; Reset
        /// clears it, so every replay starts with no natives.
        /// </summary>
        private static void NativesReset()
        {
            Natives.Clear();
        }

        /// <summary>
        /// Example: aNatives {-2, 0, 5} adds -2 to ClientNatives and 0 and 5 to ServerNatives, so
        /// zero counts as a server native. Repeated calls for the same owner add to the same lists.
        /// </summary>
        public static void NativeEntry(TsmClass oOwner, int[] aNatives)
        {
            TsmNativeLists oNativeLists;

            if (!Natives.ContainsKey(oOwner))
            {
                oNativeLists = new TsmNativeLists();
                Natives[oOwner] = oNativeLists;
            }
            else
            {
                oNativeLists = Natives[oOwner];
            }

            foreach (int i in aNatives)
            {
                if (i < 0)
                {
                    oNativeLists.ClientNatives.Add(i);
                }
                else
                {
                    oNativeLists.ServerNatives.Add(i);
                }
            }
        }

        /// <summary>
        /// Uses the same sign split as NativeExit's counterpart NativeEntry. The owner must already
        /// have an entry from NativeEntry, or a TsmException is thrown.
        /// </summary>
        public static void NativeExit(TsmClass oOwner, int[] aNatives)
        {
            TsmNativeLists oNativeLists;

            if (!Natives.ContainsKey(oOwner))
                throw new TsmException("TismBUG: NativeExit " + oOwner);

            oNativeLists = Natives[oOwner];

            foreach (int i in aNatives)
            {
                if (i < 0)
                {
                    oNativeLists.ClientNatives.Remove(i);
                }
                else
                {
                    oNativeLists.ServerNatives.Remove(i);
                }
            }
        }
        
        #endregion
        //******************************************************************************
        #region SNAP GENERATION

        public static List<TsmClass> Classes = new List<TsmClass>();

        /// <summary>
        /// Readable listing: each class snap on its own line, prefixed with its 1-based position
        /// right-aligned to width three, e.g. "  1 ". SnappedClasses builds the compact form that
        /// snapshots use.
        /// </summary>
        public static string GetCurrentClasses()
        {
            System.Text.StringBuilder Builder = new System.Text.StringBuilder();

            int iIndex = 0;
            foreach (TsmClass oTsmClass in Classes)
            {
                Builder.Append(String.Format("{0,3} ", ++iIndex));
                Builder.AppendLine(oTsmClass.TsmSnap());
            }

            return Builder.ToString();
        }
    



        //******************************************************************************
        #region GENERATE SCENARIO

        public static List<TsmScenario> PastScenarios = new List<TsmScenario>();
        /// <summary>
        /// FutureScenarios is a stack, so Verify next explores the extension pushed last, which
        /// gives a depth-first search. Every popped scenario is appended to PastScenarios, whose
        /// count Summary reports.
        /// </summary>
        public static Stack<TsmScenario> FutureScenarios = new Stack<TsmScenario>();

        /// <summary>
        /// CurrentScenItemIndex is the position of the next item of CurrentScenario to replay or
        /// consume. Replay, ChoiceOKVerify, QueueOverflow and ReplayExtend all advance it, keeping
        /// it equal to the number of items already acted on.
        /// </summary>
        public static TsmScenario CurrentScenario;
        public static int CurrentScenItemIndex = 0;

        /// <summary>
        /// Describes the scenario started most recently; Last throws InvalidOperationException
        /// while PastScenarios is still empty.
        /// </summary>
        public static string GetCurrentScenario()
        {
            return PastScenarios.Last().ToString();
        }

        /// <summary>
        /// Returns every thread and class to the start state. Threads first get TsmReset1. Threads
        /// in WAITING_RV are then flagged RUNNING before being interrupted, so
        /// CheckAllThreadsWaiting does not return until they have reported a new waiting state.
        /// Only once all threads are quiescent do they get TsmReset2, followed by TsmReset1 on the
        /// classes and clearing of the native lists.
        /// </summary>
        private static void Reset()
        {
            mCbThread.TsmReset1();
            foreach (KeyValuePair<Thread, TsmThreadData> kvp in mThreadDatas)
            {
                TsmThreadData oThreadData = kvp.Value;
                oThreadData.TsmThread.TsmReset1();
            }

            if (TsmThreadState.WAITING_RV == CbThreadData.State)
            {
                Tsm.Lgl(7, "Interrupt Cb");
                CbThreadData.State = TsmThreadState.RUNNING;
                mCbThread.Interrupt();
            }

            foreach (KeyValuePair<Thread, TsmThreadData> kvp in mThreadDatas)
            {
                TsmThreadData oThreadData = kvp.Value;

                if (TsmThreadState.WAITING_RV == oThreadData.State)
                {
                    Tsm.Lgl(7,"Interrupt T_" + oThreadData.TsmThread.mSequence);
                    oThreadData.State = TsmThreadState.RUNNING;
                    oThreadData.TsmThread.Interrupt();
                }
            }

            CheckAllThreadsWaiting();

            mCbThread.TsmReset2();
            foreach (KeyValuePair<Thread, TsmThreadData> kvp in mThreadDatas)
            {
                TsmThreadData oThreadData = kvp.Value;
                oThreadData.TsmThread.TsmReset2();
            }

            foreach (TsmClass oTsmClass in Classes)
            {
                oTsmClass.TsmReset1();
            }

            NativesReset();
        }

        /// <summary>
        /// Runs on the reporting thread, not on the supervisor, and blocks it in TriggerWait until
        /// Continue notifies it.
        /// </summary>
        private static void Pause(TsmThreadData oThreadData)
        {
            oThreadData.TsmThread.TriggerWait();
        }

        /// <summary>
        /// Sets RUNNING before notifying, so the supervisor's next CheckAllThreadsWaiting waits for
        /// the released thread to report again and does not return early on its old state.
        /// </summary>
        private static void Continue(TsmThreadData oThreadData)
        {
            // Supervisor can continue after thread has set 'WAITING_MSG'

            oThreadData.State = TsmThreadState.RUNNING;
            oThreadData.TsmThread.TriggerNotify();
        }

        /// <summary>
        /// Re-executes CurrentScenario from the reset state. Each item runs only after all threads
        /// are quiescent, so every step starts from the state in which it was recorded.
        /// TsmRecorder.Enable is called just before the last item, or at once when no items remain;
        /// ChoiceOKVerify calls it itself when it consumes the last item. Example: with 3 items,
        /// items 0 and 1 replay, Enable is called before item 2, and the loop returns once the
        /// index reaches 3. CHOICE items are not replayed here; ChoiceOKVerify consumes them when
        /// the model asks for them.
        /// </summary>
        private static void Replay()
        {
            foreach (TsmClass oTsmClass in Classes)
            {
                oTsmClass.TsmReset2();
            }

            CurrentScenItemIndex = 0;

            TsmRecorder.Reset();
            while (true)
            {
                CheckAllThreadsWaiting();

                if (CurrentScenItemIndex == CurrentScenario.Items.Count)
                {
                    TsmRecorder.Enable();
                    return;
                }

                if (CurrentScenItemIndex == CurrentScenario.Items.Count - 1)
                {
                    TsmRecorder.Enable();
                }

                ReplayScenItem(CurrentScenario.Items[CurrentScenItemIndex++]);
            }
        }

        /// <summary>
        /// A negative index is a client native. It is wrapped as the positive trigger number (e.g.
        /// -3 becomes trigger 3) in an envelope for the callback thread, which Continue then
        /// releases to process it. A non-negative index runs directly on the supervisor thread
        /// through ExecuteNative.
        /// </summary>
        private static void ReplayNative(TsmScenItem oScenItem)
        {
            Tsm.Lgl(6, "Natv: " + oScenItem.Index + " @ " + oScenItem.Receiver.FullName());

            if (oScenItem.Index < 0)
            {
                TsmTrigger oTrigger = new TsmTrigger(-oScenItem.Index);
                TsmEnvelope oEnvelope = new TsmEnvelope(oTrigger, oScenItem.Receiver);
                mCbThread.NativeCall(oEnvelope);
                Continue(CbThreadData);
            }
            else
            {
                oScenItem.Receiver.ExecuteNative(oScenItem.Index);
            }
        }

        /// <summary>
        /// All four release kinds simply release the recorded thread. A CHOICE item arriving here
        /// is reported and throws, because only ChoiceOKVerify should consume choices. Kinds not
        /// listed, such as QO, do nothing.
        /// </summary>
        private static void ReplayScenItem(TsmScenItem Item)
        {
            switch (Item.Kind)
            {
                case TsmScenItemKind.RELEASE_CB_MSG:
                    Continue(Item.ThreadData);
                    break;
                case TsmScenItemKind.RELEASE_CB_RV2:
                    Continue(Item.ThreadData);
                    break;
                case TsmScenItemKind.RELEASE_MSG:
                    Continue(Item.ThreadData);
                    break;
                case TsmScenItemKind.RELEASE_RV2:
                    Continue(Item.ThreadData);
                    break;
                case TsmScenItemKind.NATIVE:
                    ReplayNative(Item);
                    break;
                case TsmScenItemKind.CHOICE:
                    TsmRecorder.Enable();
                    TsmRecorder.Show("**** BUG ");
                    throw new TsmException("TismBUG: Handled by 'ChoiceMax'");
            }
        }

        /// <summary>
        /// The callback thread comes first; otherwise the first map entry in WAITING_RV2 is taken,
        /// in enumeration order. null means no thread is waiting in RV2.
        /// </summary>
        private static TsmScenItem GetThreadDataRV2()
        {
            if (TsmThreadState.WAITING_RV2 == CbThreadData.State)
            {
            TsmScenItem oScenItem = new TsmScenItem();
            oScenItem.Kind = TsmScenItemKind.RELEASE_CB_RV2;
            oScenItem.ThreadData = CbThreadData;
            return oScenItem;
            }

            foreach (KeyValuePair<Thread, TsmThreadData> kvp in mThreadDatas)
            {
                TsmThreadData oThreadData = kvp.Value;

                if ((TsmThreadState.WAITING_RV2 == oThreadData.State))
                {
                    TsmScenItem oScenItem = new TsmScenItem();
                    oScenItem.Kind = TsmScenItemKind.RELEASE_RV2;
                    oScenItem.ThreadData = oThreadData;
                    return oScenItem;
                }
            }

            return null;
        }

        /// <summary>
        /// Releases RV2 waiters one at a time until none remains. These releases are not branching
        /// points, so each is appended to the scenario and the index advanced, which keeps a later
        /// replay of the scenario in step.
        /// </summary>
        private static void ReplayExtend(TsmScenario oScenario)
        {
            TsmScenItem oScenItem;
            while (null != (oScenItem = GetThreadDataRV2()))
            {
                oScenario.Add(oScenItem);
                ReplayScenItem(oScenItem);
                CurrentScenItemIndex++;

                CheckAllThreadsWaiting();
            }
        }

        #endregion
        //******************************************************************************
        #region VERIFICATION

        public static Dictionary<TsmSnapshot, TsmSnapdata> Snapshots = new Dictionary<TsmSnapshot, TsmSnapdata>();

        /// <summary>
        /// Counters that Summary reports. Deadlocks are counted in both modes; livelocks and cycles
        /// only by Verify.
        /// </summary>
        static int NumberOfDeadlocks = 0;
        static int NumberOfLivelocks = 0;
        static int NumberOfCycles = 0;

        /// <summary>
        /// The flag is sticky: once set, it stays true until Verify handles it after taking the
        /// scenario's snapshot.
        /// </summary>
        static bool mbQueueOverflow = false;
        static int mMaximumQueueSize = 3;

        /// <summary>
        /// Example with the limit of 3: a count of 2 returns false unless an overflow already
        /// happened. A count of 3 or more appends a QO item, advances the index and returns true.
        /// </summary>
        public static bool QueueOverflow(int QueueCount)
        {
            if (QueueCount >= mMaximumQueueSize)
            {
                TsmScenItem oScenItem = new TsmScenItem();
                oScenItem.Kind = TsmScenItemKind.QO;
                CurrentScenario.Add(oScenItem);
                CurrentScenItemIndex++;
                mbQueueOverflow = true;
            }
            return mbQueueOverflow;
        }

        /// <summary>
        /// In Verify mode the answer comes from the scenario being explored; in Simulate mode it is
        /// random.
        /// </summary>
        public static bool ChoiceOK(int MaxNrChoices, int ChoiceIndex, string sGuard)
        {
            if (mbVerify)
            {
                return ChoiceOKVerify(MaxNrChoices, ChoiceIndex, sGuard);
            }
            else
            {
                return ChoiceOKSimulate(MaxNrChoices, ChoiceIndex);
            }
        }

        /// <summary>
        /// While stored items remain, the next item decides: a mismatch returns false without
        /// advancing, and a match consumes the item. Past the stored items a new branching point
        /// opens. For MaxNrChoices 3, scenarios ending in choice 2 and choice 3 are pushed (3 on
        /// top, so explored first), and the current scenario takes choice 1 and returns true for
        /// whatever ChoiceIndex was passed.
        /// </summary>
        private static bool ChoiceOKVerify(int MaxNrChoices, int ChoiceIndex, string sGuard)
        {
            if (CurrentScenItemIndex < CurrentScenario.Items.Count)
            {
                TsmScenItem oScenItem = CurrentScenario.Items[CurrentScenItemIndex];

            if (oScenItem.Index != ChoiceIndex)
                {
                return false;
            }

                CurrentScenItemIndex++;

                if (CurrentScenItemIndex == CurrentScenario.Items.Count)
                {
                    TsmRecorder.Enable();
                }
            }
            else
            {
                for (int iChoice = 2; iChoice <= MaxNrChoices; iChoice++)
                {
                    TsmScenItem oScenItem = new TsmScenItem();
                    oScenItem.Kind = TsmScenItemKind.CHOICE;
                    oScenItem.Index = iChoice;
                    TsmScenario oScenario = CurrentScenario.ExtendChoice(oScenItem);

                    // Extend with alternative choices and place on future stack.
                    FutureScenarios.Push(oScenario);
                }

                TsmScenItem oScenItem2 = new TsmScenItem();
                oScenItem2.Kind = TsmScenItemKind.CHOICE;
                oScenItem2.Index = 1;
                CurrentScenario.Add(oScenItem2);
                CurrentScenItemIndex++;
            }

            Tsm.Seq("H,"+sGuard);

            return true;
        }
        
        /// <summary>
        /// Loop counter of Simulate, reported by Summary.
        /// </summary>
        static long NumberOfLoops = 0;

        /// <summary>
        /// Selects the ChoiceOK path and the lines Summary prints; Verify and Simulate each set it
        /// on entry.
        /// </summary>
        static bool mbVerify = true;

        /// <summary>
        /// Simulate recreates this generator from mRandomSeed at the start of each run.
        /// </summary>
        static Random mRandom = new Random(1);
        static int mRandomSeed = 1;
        
        static long mMaxNrSimLoops = 50;

        /// <summary>
        /// Runs the depth-first exploration from a single empty scenario. Lowering the priority and
        /// setting the affinity mask to 0x1 keep the whole process on the first processor.
        /// </summary>
        public static void Verify()
        {
            List<TsmScenItem> oScenItems = new List<TsmScenItem>();
            bool bIsTesting = false;

            mbVerify = true;
            
            StartTime = DateTime.Now;
            Thread.CurrentThread.Priority = ThreadPriority.BelowNormal;
            Process.GetCurrentProcess().ProcessorAffinity = (IntPtr)0x1;

            // Testing mode applies only to exactly two classes, one TsmProxy and one TsmProxyUser,
            // in either order. In that mode natives and thread releases are offered only when the
            // callback thread has nothing to process.
            if (2 == Classes.Count)
            {
                if (((Classes[0] is TsmProxy) && (Classes[1] is TsmProxyUser))
                 || ((Classes[1] is TsmProxy) && (Classes[0] is TsmProxyUser)))
                {
                    bIsTesting = true;
                }
            }

            CurrentScenario = new TsmScenario();
            FutureScenarios.Push(CurrentScenario);

            // bExtend is true only right after the previous iteration pushed extensions of the
            // live state. The popped scenario is then the last of those extensions, so replaying
            // only the item at CurrentScenItemIndex is enough. Otherwise the system is reset and
            // the whole popped scenario is replayed.
            bool bExtend = false;
            while (FutureScenarios.Count != 0)
            {
                CurrentScenario = FutureScenarios.Pop();
                PastScenarios.Add(CurrentScenario);

                if (bExtend)
                {
                    bExtend = false;
                    Tsm.Seq("S," + CurrentScenario.Id + "," + CurrentScenario.ParentId);
                    Tsm.Lgl(2, "Scenario [ " + CurrentScenario.Id + "  :  " + CurrentScenario.ParentId + " ] -------------------------------------------------------");
                    Tsm.Lgl(3, CurrentScenario.ToString());
                    if (CurrentScenario.Items.Count > 0)
                    {
                        CheckAllThreadsWaiting();
                        ReplayScenItem(CurrentScenario.Items[CurrentScenItemIndex++]);
                    }
                    CheckAllThreadsWaiting();
                }
                else
                {
                    Tsm.Seq("N");
                    Reset();

                    Tsm.Seq("S," + CurrentScenario.Id + "," + CurrentScenario.ParentId);
                    Tsm.Lgl(2,"Scenario [ " + CurrentScenario.Id + "  :  " + CurrentScenario.ParentId + " ] -------------------------------------------------------");
                    Tsm.Lgl(3, CurrentScenario.ToString());
                    Replay();
                }

                // RV2 releases are added to the scenario before the snapshot, so snapshots are
                // taken only where a real choice between steps remains.
                ReplayExtend(CurrentScenario);

                // The snapshot combines the class snaps, the callback thread and the other
                // threads. Equal snapshots stand for the same global state and serve as dictionary
                // keys.
                TsmSnapshot oSnapshot = new TsmSnapshot(SnappedClasses(),
                                                        CbThreadData.TsmThread.Snap(),
                                                        SnappedThreads());
                CurrentScenario.Update(oSnapshot);

                // An overflowing scenario ends here, with no stored snapshot and no successors.
                // The flag is cleared so the next scenario starts clean.
                if (mbQueueOverflow)
                {
                    mbQueueOverflow = false;
                    TsmRecorder.QueueOverflow();
                    continue;
                }

                Tsm.Seq("T," + oSnapshot.SnapClasses);

                TsmSnapdata oSnapdata;

                // A state seen before is not explored again. A cycle reported by HasCycle is
                // counted. If the external call count also equals the one stored for the earlier
                // visit, no external call happened around the loop, and it counts as a livelock.
                // bExtend stays false, so the next popped scenario is replayed after a reset.
                if (Snapshots.TryGetValue(oSnapshot, out oSnapdata))
                {
                    Tsm.Lgl(5,"Equal: " + oSnapdata.Scenario.Id);
                    Tsm.Seq("Q," + oSnapdata.Scenario.Id);

                    if (CurrentScenario.HasCycle())
                    {
                        // A new loop has been found.

                        NumberOfCycles += 1;
                        Tsm.Lgl(4, "Cycle: -------------------------------------------------------");
                        Tsm.Seq("Y");
                        if (oSnapdata.NrCalls == TsmRecorder.NumberOfExtCalls)
                        {
                            NumberOfLivelocks += 1;
                            TsmRecorder.Show("**** LIVELOCK ", oSnapdata.NrRecords);
                        }
                    }

                    continue;
                }
            
                Tsm.Lgl(5,"Rply: -------------------------------------------------------");
                Tsm.Lgl(5, "Snap:" + oSnapshot.ToString());

                // For a new state, keeps the record count, the external call count and the
                // scenario for later comparison.
                oSnapdata = new TsmSnapdata(TsmRecorder.NumberOfRecords, TsmRecorder.NumberOfExtCalls, CurrentScenario);
                
                Snapshots.Add(oSnapshot, oSnapdata);

                // Client natives are offered only while the callback thread waits for a message.
                bool bThreadWaitsClient = (TsmThreadState.WAITING_MSG == CbThreadData.State);

                oScenItems.Clear();
                AddScenarioCbThread(oScenItems);
                
                if (bIsTesting)
                {
                    if (0 == oScenItems.Count)
                    {
                        AddScenarioNatives(oScenItems, bThreadWaitsClient);
                     AddScenarioThreads(oScenItems);
                }
                }
                else
                {
                    AddScenarioNatives(oScenItems, bThreadWaitsClient);
                    AddScenarioThreads(oScenItems);
                }
 
                // A new state with no enabled step counts as a deadlock, and the branch ends.
                if (0 == oScenItems.Count)
                {
                    NumberOfDeadlocks += 1;
                    TsmRecorder.Show("**** DEADLOCK ");
                    continue;
                }

                // One extension is pushed for each enabled step; bExtend lets the next iteration
                // continue from the live state.
                AddToCurrentScenario(oScenItems);

                bExtend = true;
            }

            // The final Reset returns the threads and classes to their start state.
            Reset();

            StopTime = DateTime.Now;
        }
        
        #endregion
        //******************************************************************************
        #region SIMULATE SCENARIO

        public static void ConfigureSimulation(int iSeed, long iNrLoops)
        {
            // Takes effect at the next Simulate, which recreates the generator from this seed, so
            // equal seeds give the same sequence of random draws.
            mRandomSeed = iSeed;
            mMaxNrSimLoops = iNrLoops;
        }

        /// <summary>
        /// Returns true with chance 1/(MaxNrChoices + 1 - ChoiceIndex). Example with 3 choices:
        /// index 1 gives 1/3, index 2 gives 1/2 and index 3 is always true, so trying 1, 2, 3 in
        /// order until one succeeds picks each with chance 1/3.
        /// </summary>
        private static bool ChoiceOKSimulate(int MaxNrChoices, int ChoiceIndex)
        {
            return 0 == mRandom.Next(MaxNrChoices + 1 - ChoiceIndex);
        }

        /// <summary>
        /// Random walk. Each loop either takes one random enabled step from the live state or, at
        /// the start and after a deadlock, resets and begins a new empty scenario. No snapshots are
        /// kept, so revisited states go undetected; the run stops when the loop count reaches
        /// mMaxNrSimLoops.
        /// </summary>
        public static void Simulate()
        {
            List<TsmScenItem> oScenItems = new List<TsmScenItem>();
            bool bIsTesting = false;

            mbVerify = false;
            mRandom = new Random(mRandomSeed);
            
            StartTime = DateTime.Now;
            Thread.CurrentThread.Priority = ThreadPriority.BelowNormal;
            Process.GetCurrentProcess().ProcessorAffinity = (IntPtr)0x1;
          
            if (2 == Classes.Count)
            {
                if (((Classes[0] is TsmProxy) && (Classes[1] is TsmProxyUser))
                 || ((Classes[1] is TsmProxy) && (Classes[0] is TsmProxyUser)))
                {
                    bIsTesting = true;
                }
            }

            bool bExtend = false;
            NumberOfLoops = 0;
            do
            {
                // Wrap guard: the counter skips the value zero.
                if (0 == ++NumberOfLoops)
                {
                    NumberOfLoops = 1;
                }

                Tsm.Lgl(3, "Loop: " + NumberOfLoops);

                if (bExtend)
                {
                    bExtend = false;
                    
                    CheckAllThreadsWaiting();
                    // The step is chosen uniformly from those collected in the previous loop.
                    // Waiting for quiescence before and after keeps the step isolated.
                    int iScenItemIndex = mRandom.Next(oScenItems.Count);
                    CurrentScenario.Extend(oScenItems[iScenItemIndex]);
                    ReplayScenItem(oScenItems[iScenItemIndex]);
                    CheckAllThreadsWaiting();
                }
                else
                {
                    Reset();
                    CurrentScenario = new TsmScenario();
                    Replay();
                }

                TsmScenItem oScenItem;
                // RV2 releases are replayed but not added to the scenario, unlike ReplayExtend in
                // Verify.
                while (null != (oScenItem = GetThreadDataRV2()))
                {
                    ReplayScenItem(oScenItem);
                    CheckAllThreadsWaiting();
                }

                bool bThreadWaitsClient = (TsmThreadState.WAITING_MSG == CbThreadData.State);

                oScenItems.Clear();

                AddScenarioCbThread(oScenItems);
                    
                if (bIsTesting)
                {
                    if (0 == oScenItems.Count)
                    {
                AddScenarioNatives(oScenItems, bThreadWaitsClient);
                AddScenarioThreads(oScenItems);
            }
                }
                else
                {
                    AddScenarioNatives(oScenItems, bThreadWaitsClient);
                    AddScenarioThreads(oScenItems);
                }

                // With no enabled step a deadlock is counted; bExtend stays false, so the next
                // loop restarts from Reset.
                if (0 == oScenItems.Count)
                {
                    NumberOfDeadlocks = NumberOfDeadlocks + 1;
                    TsmRecorder.Show("**** DEADLOCK ");
                    continue;
                }

                bExtend = true;

            } while (NumberOfLoops != mMaxNrSimLoops);

            Reset();

            StopTime = DateTime.Now;
        }
        
        #endregion
        //******************************************************************************
        #region SCENARIO GENERATION SUPPORT

        public static string SnappedClasses()
        {
            // Compact form used as a snapshot key: each class snap directly preceded by its
            // 1-based index, so class order affects equality.
            System.Text.StringBuilder Builder = new System.Text.StringBuilder();

            int iIndex = 0;
            foreach (TsmClass oTsmClass in Classes)
            {
                Builder.Append("" + (++iIndex));
                Builder.Append(oTsmClass.TsmSnap());
            }

            return Builder.ToString();
        }

        /// <summary>
        /// Appends " T_n: " and the thread snap for each map entry, numbered from 1 in enumeration
        /// order. Verify snaps the callback thread separately.
        /// </summary>
        public static string SnappedThreads()
        {
            System.Text.StringBuilder Builder = new System.Text.StringBuilder();

            int iIndex = 0;

            using (Dictionary<Thread, TsmThreadData>.Enumerator oEnumerator = mThreadDatas.GetEnumerator())
            {
                while (oEnumerator.MoveNext())
                {
                    KeyValuePair<Thread, TsmThreadData> kvp = oEnumerator.Current;

                    TsmThreadData oThreadData = kvp.Value;

                    Builder.Append(" T_" + (++iIndex) + ": ");

                    Builder.Append(oThreadData.TsmThread.Snap());
                }
            }

            return Builder.ToString();
        }

        /// <summary>
        /// Pushing in list order leaves the last step on top of the stack, so Verify explores it
        /// first.
        /// </summary>
        private static void AddToCurrentScenario(List<TsmScenItem> oScenItems)
        {
            TsmScenario oScenario;
            foreach (TsmScenItem oScenItem in oScenItems)
            {
                // Extend with alternatives and put alternative on future stack.

                oScenario = CurrentScenario.Extend(oScenItem);
                FutureScenarios.Push(oScenario);
            }
        }

        /// <summary>
        /// Server natives are always offered. Client natives (negative indices) are offered only
        /// when bClient is true, which the callers set when the callback thread waits for a
        /// message.
        /// </summary>
        private static void AddScenarioNatives(List<TsmScenItem> oScenItems, bool bClient)
        {
            foreach (KeyValuePair<TsmClass, TsmNativeLists> kvp in Natives)
            {
                TsmNativeLists oNativeList = kvp.Value;
                TsmClass oReceiver = kvp.Key;

                foreach (int i in oNativeList.ServerNatives)
                {
                    TsmScenItem oScenItem = new TsmScenItem();
                    oScenItem.Kind = TsmScenItemKind.NATIVE;
                    oScenItem.Index = i;
                    oScenItem.Receiver = oReceiver;
                    oScenItems.Add(oScenItem);
                }

                if (bClient)
                {
                    foreach (int i in oNativeList.ClientNatives)
                    {
                        TsmScenItem oScenItem = new TsmScenItem();
                        oScenItem.Kind = TsmScenItemKind.NATIVE;
                        oScenItem.Index = i;
                        oScenItem.Receiver = oReceiver;
                        oScenItems.Add(oScenItem);
                    }
                }
            }
        }

        /// <summary>
        /// Offers the callback thread only when its internal queue holds something and it is not in
        /// a WAITING_RV wait.
        /// </summary>
        private static void AddScenarioCbThread(List<TsmScenItem> oScenItems)
        {
            if (0 == CbThreadData.TsmThread.IntQueue.Count)
            {
                return;
            }

            if (TsmThreadState.WAITING_RV == CbThreadData.State)
            {
                return;
            }

            TsmScenItem oScenItem = new TsmScenItem();
            oScenItem.Kind = TsmScenItemKind.RELEASE_CB_MSG;
            oScenItem.ThreadData = CbThreadData;
            oScenItems.Add(oScenItem);
        }

        /// <summary>
        /// Offers an ordinary thread only when it waits for a message and has one available.
        /// </summary>
        private static void AddScenarioThreads(List<TsmScenItem> oScenItems)
        {
            foreach (KeyValuePair<Thread, TsmThreadData> kvp in mThreadDatas)
            {
                TsmThreadData oThreadData = kvp.Value;

                if (TsmThreadState.WAITING_MSG == oThreadData.State)
                {
                    if (oThreadData.TsmThread.HasMessage)
                    {
                        TsmScenItem oScenItem = new TsmScenItem();
                        oScenItem.Kind = TsmScenItemKind.RELEASE_MSG;
                        oScenItem.ThreadData = oThreadData;
                        oScenItems.Add(oScenItem);
                    }
                }
            }
        }

        #endregion
        //******************************************************************************
        #region TIMING

        static private DateTime StartTime;
        /// <summary>
        /// Set at the start and end of Verify and Simulate; Summary prints the difference.
        /// </summary>
        static private DateTime StopTime;

        /// <summary>
        /// Prints the counters of the last run mode, then the recorder's counts and the maximum
        /// queue sizes, callback thread first. The duration is cut to its first eight characters,
        /// e.g. "00:01:23.4560000" prints as "00:01:23".
        /// </summary>
        static public void Summary()
        {
            TimeSpan Duration = StopTime - StartTime;

            Tsm.Log("");
            Tsm.Log("SUMMARY");
            Tsm.Log("-------");
            if (mbVerify)
            {
                Tsm.Log("Number of scenarios: " + PastScenarios.Count);
                Tsm.Log("Number of cycles   : " + NumberOfCycles);
            }
            else
            {
                Tsm.Log("Number of loops    : " + NumberOfLoops);
            }
            Tsm.Log("Number of deadlocks: " + NumberOfDeadlocks);
            if (mbVerify)
            {
            Tsm.Log("Number of livelocks: " + NumberOfLivelocks);
            }
            Tsm.Log("Number of unhandled functions  : " + TsmRecorder.NumberOfUnhandledFunctions);
            Tsm.Log("Number of unvisited states     : " + TsmRecorder.NumberOfUnvisitedStates);
            Tsm.Log("Number of unvisited transitions: " + TsmRecorder.NumberOfUnvisitedTransitions);
            Tsm.Log("Number of rendez-vous errors   : " + TsmRecorder.NumberOfSyncReturnErrors);
            Tsm.Log("Number of queue overflows      : " + TsmRecorder.NumberOfQueueOverflows);

            Tsm.Log("Duration: " + Duration.ToString().Substring(0,8));
            Tsm.Log("-------");
            Tsm.Log("Ext  Int  Thread's maximum queue sizes");
            Tsm.Log(mCbThread.MaxQueueSizes());

            using (Dictionary<Thread, TsmThreadData>.Enumerator oEnumerator = mThreadDatas.GetEnumerator())
            {
                while (oEnumerator.MoveNext())
                {
                    KeyValuePair<Thread, TsmThreadData> kvp = oEnumerator.Current;

                    TsmThreadData oThreadData = kvp.Value;

                    Tsm.Log(oThreadData.TsmThread.MaxQueueSizes());
                }
            }

            Tsm.Log("-------");
        }

        #endregion
        #endregion
	}
    //******************************************************************************
}
