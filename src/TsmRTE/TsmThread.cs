using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;

// The threads of a Tism specification run one step at a time: each thread reports to the
// supervisor when it waits and goes on only when the supervisor lets it.

namespace TsmRTE
{
    /// <summary>
    /// The supervisor's record of one registered thread.
    /// </summary>
    public class TsmThreadData
    {
        public TsmThreadType Type;
        public int ThreadId;
        public TsmThread TsmThread;
        public TsmThreadState State;
    }

    /// <summary>
    /// Counting semaphore: each Release lets one WaitOne pass, also when the release came first.
    /// </summary>
    public class TsmTriggerSem
    {
        private SemaphoreSlim mSemaphore = new SemaphoreSlim(0);

        public void Release()
        {
            mSemaphore.Release();
        }

        public void WaitOne()
        {
            mSemaphore.Wait();
        }
    }

    /// <summary>
    /// Lets one announced activity run at a time; Announce waits until the running one is
    /// abandoned.
    /// </summary>
    public class TsmActivity
    {
        private SemaphoreSlim mSemaphore = new SemaphoreSlim(1, 1);

        public void Announce()
        {
            mSemaphore.Wait();
        }

        public void Abandon()
        {
            mSemaphore.Release();
        }
    }

    /// <summary>
    /// Thread-safe queue of envelopes for one thread; a put that the supervisor sees as an overflow
    /// is dropped.
    /// </summary>
    public class TsmIntQueue
    {
        private Queue<TsmEnvelope> mQueue = new Queue<TsmEnvelope>();
        private TsmThread mThread;
        private int mMaxCount = 0;

        public TsmIntQueue(TsmThread oThread)
        {
            mThread = oThread;
        }

        public int SeqId
        {
            get { return mThread.mSequence; }
        }

        public int Count
        {
            get { lock (mQueue) { return mQueue.Count; } }
        }

        public int MaxCount
        {
            get { return mMaxCount; }
        }

        public void Put(TsmEnvelope oEnvelope)
        {
            if (TsmSupervisor.QueueOverflow(Count))
                return;

            lock (mQueue)
            {
                mQueue.Enqueue(oEnvelope);
                mMaxCount = Math.Max(mMaxCount, mQueue.Count);
            }
        }

        public TsmEnvelope Get()
        {
            lock (mQueue)
            {
                return (0 == mQueue.Count) ? null : mQueue.Dequeue();
            }
        }

        public void Clear()
        {
            lock (mQueue)
            {
                mQueue.Clear();
            }
        }

        public string Snap()
        {
            StringBuilder sb = new StringBuilder();

            lock (mQueue)
            {
                foreach (TsmEnvelope oEnvelope in mQueue)
                {
                    sb.Append(oEnvelope.Snap());
                }
            }

            return sb.ToString();
        }
    }

    /// <summary>
    /// One model thread: it waits for a message, and runs it only when the supervisor continues
    /// it. Internal messages go before external ones.
    /// </summary>
    public class TsmThread
    {
        public int mSequence;

        private Thread mThread;
        private string mName;
        private TsmIntQueue mIntQueue;
        private TsmIntQueue mExtQueue;
        private volatile bool mbHalt = false;
        private Object mTriggerLock = new Object();
        private bool mbTriggered = false;

        // The callers blocked in a SyncCall, by the trigger they wait for.
        private Dictionary<TsmTrigger, Thread> mRvCallers = new Dictionary<TsmTrigger, Thread>();

        public Thread Thread
        {
            get { return mThread; }
        }

        public TsmIntQueue IntQueue
        {
            get { return mIntQueue; }
        }

        public TsmIntQueue ExtQueue
        {
            get { return mExtQueue; }
        }

        public bool HasMessage
        {
            get { return 0 < mIntQueue.Count + mExtQueue.Count; }
        }

        public void Prepare(string sName)
        {
            Prepare(sName, TsmThreadType.THREAD);
        }

        /// <summary>
        /// The thread stays a foreground thread: the supervisor waits until its state reads
        /// exactly WaitSleepJoin, and a background thread would add the Background flag.
        /// </summary>
        protected void Prepare(string sName, TsmThreadType eType)
        {
            mName = sName;
            mThread = new Thread(Loop);
            mIntQueue = new TsmIntQueue(this);
            mExtQueue = new TsmIntQueue(this);
            mSequence = TsmSupervisor.Register(this, eType);
        }

        public void Run()
        {
            mThread.Start();
        }

        public void Halt()
        {
            mbHalt = true;
            TriggerNotify();
        }

        public void Cease()
        {
            mThread.Join();
        }

        public void Interrupt()
        {
            mThread.Interrupt();
        }

        public void ASyncCall(TsmEnvelope oEnvelope)
        {
            mExtQueue.Put(oEnvelope);
        }

        /// <summary>
        /// Runs on the caller's thread and blocks it until this thread has run the trigger; the
        /// caller then waits once more until the supervisor releases it.
        /// </summary>
        public void SyncCall(TsmEnvelope oEnvelope)
        {
            TsmTrigger oTrigger = oEnvelope.Trigger;

            oTrigger.RvState = TsmRvState.WAIT;
            lock (mRvCallers)
            {
                mRvCallers[oTrigger] = Thread.CurrentThread;
            }
            mExtQueue.Put(oEnvelope);

            TsmSupervisor.SetState(TsmThreadState.WAITING_RV);
            lock (oTrigger)
            {
                while (TsmRvState.WAIT == oTrigger.RvState)
                {
                    Monitor.Wait(oTrigger);
                }
            }
            TsmSupervisor.SetState(TsmThreadState.WAITING_RV2);
        }

        public void TriggerWait()
        {
            lock (mTriggerLock)
            {
                while (!mbTriggered)
                {
                    Monitor.Wait(mTriggerLock);
                }
                mbTriggered = false;
            }
        }

        public void TriggerNotify()
        {
            lock (mTriggerLock)
            {
                mbTriggered = true;
                Monitor.Pulse(mTriggerLock);
            }
        }

        public void TsmReset1()
        {
            mIntQueue.Clear();
            mExtQueue.Clear();
        }

        public virtual void TsmReset2()
        {
            lock (mRvCallers)
            {
                mRvCallers.Clear();
            }
        }

        public string Snap()
        {
            return "[" + mExtQueue.Snap() + " |" + mIntQueue.Snap() + " ]";
        }

        public string MaxQueueSizes()
        {
            return String.Format("{0,3}  {1,3}  {2}", mExtQueue.MaxCount, mIntQueue.MaxCount, mName);
        }

        private void Loop()
        {
            while (true)
            {
                try
                {
                    TsmSupervisor.SetState(TsmThreadState.WAITING_MSG);
                    if (mbHalt)
                        return;

                    Step();
                }
                catch (ThreadInterruptedException)
                {
                    // Reset woke this thread out of a rendez-vous wait.
                    TsmSupervisor.SetState(TsmThreadState.INTERRUPTED);
                }
            }
        }

        protected virtual void Step()
        {
            TsmEnvelope oEnvelope = mIntQueue.Get() ?? mExtQueue.Get();

            if (null != oEnvelope)
            {
                Execute(oEnvelope);
            }
        }

        /// <summary>
        /// After a trigger that came by SyncCall, its caller is set running before it wakes, so
        /// the supervisor waits for it.
        /// </summary>
        private void Execute(TsmEnvelope oEnvelope)
        {
            TsmTrigger oTrigger = oEnvelope.Trigger;
            Thread oCaller;

            oEnvelope.Target.ExecuteTrigger(oTrigger);

            lock (mRvCallers)
            {
                if (!mRvCallers.TryGetValue(oTrigger, out oCaller))
                    return;

                mRvCallers.Remove(oTrigger);
            }

            lock (oTrigger)
            {
                oTrigger.Ready();
                TsmSupervisor.SetState(oCaller);
                Monitor.PulseAll(oTrigger);
            }
        }
    }

    /// <summary>
    /// The supervisor's callback thread: it runs a client native handed over by NativeCall before
    /// anything else, otherwise the oldest message of its internal queue.
    /// </summary>
    public class TsmCbThread : TsmThread
    {
        private TsmEnvelope mNative = null;

        public void Prepare()
        {
            Prepare("Callback", TsmThreadType.CB_THREAD);
        }

        public void NativeCall(TsmEnvelope oEnvelope)
        {
            mNative = oEnvelope;
        }

        protected override void Step()
        {
            TsmEnvelope oNative = mNative;

            if (null == oNative)
            {
                base.Step();
                return;
            }

            mNative = null;
            oNative.Target.ExecuteNative(oNative.Trigger.Command);
        }

        public override void TsmReset2()
        {
            mNative = null;
            base.TsmReset2();
        }
    }
}
