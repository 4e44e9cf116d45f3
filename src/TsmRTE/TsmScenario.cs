using System.Collections.Generic;
using System.Text;

namespace TsmRTE
{
    /// <summary>
    /// One step of a scenario: a native for a receiver, a thread release, a choice or a queue
    /// overflow mark.
    /// </summary>
    public class TsmScenItem
    {
        public TsmScenItemKind Kind;
        public int Index;
        public TsmClass Receiver;
        public TsmThreadData ThreadData;

        public override string ToString()
        {
            string s = Kind + " " + Index;

            if (null != Receiver)
                s += " @ " + Receiver.FullName();
            if (null != ThreadData)
                s += " T_" + ThreadData.ThreadId;

            return s;
        }
    }

    /// <summary>
    /// One path of the search: the steps from the initial state, and the state they reached.
    /// </summary>
    public class TsmScenario
    {
        static int mLastId = 0;

        public List<TsmScenItem> Items = new List<TsmScenItem>();
        public int Id;
        public int ParentId = 0;

        private TsmScenario mParent = null;
        private TsmSnapshot mSnapshot = null;

        public TsmScenario()
        {
            Id = ++mLastId;
        }

        private TsmScenario(TsmScenario oParent, List<TsmScenItem> oItems, TsmScenItem oScenItem) : this()
        {
            mParent = oParent;
            if (null != oParent)
                ParentId = oParent.Id;

            Items.AddRange(oItems);
            Items.Add(oScenItem);
        }

        public void Add(TsmScenItem oScenItem)
        {
            Items.Add(oScenItem);
        }

        public TsmScenario Extend(TsmScenItem oScenItem)
        {
            return new TsmScenario(this, Items, oScenItem);
        }

        /// <summary>
        /// A choice splits the step that is running, so the alternative is a sibling of this
        /// scenario.
        /// </summary>
        public TsmScenario ExtendChoice(TsmScenItem oScenItem)
        {
            return new TsmScenario(mParent, Items, oScenItem);
        }

        public void Update(TsmSnapshot oSnapshot)
        {
            mSnapshot = oSnapshot;
        }

        public bool HasCycle()
        {
            for (TsmScenario oScenario = mParent; null != oScenario; oScenario = oScenario.mParent)
            {
                if (mSnapshot.Equals(oScenario.mSnapshot))
                    return true;
            }

            return false;
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            foreach (TsmScenItem oScenItem in Items)
            {
                sb.AppendLine(oScenItem.ToString());
            }

            return sb.ToString();
        }
    }

    /// <summary>
    /// The state of the whole system: classes, callback thread and other threads.
    /// </summary>
    public class TsmSnapshot
    {
        private string mSnapClasses;
        private string mSnapCbThread;
        private string mSnapThreads;

        public TsmSnapshot(string sClasses, string sCbThread, string sThreads)
        {
            mSnapClasses = sClasses;
            mSnapCbThread = sCbThread;
            mSnapThreads = sThreads;
        }

        public string SnapClasses
        {
            get { return mSnapClasses; }
        }

        public override bool Equals(object oObject)
        {
            TsmSnapshot oSnapshot = oObject as TsmSnapshot;

            return null != oSnapshot
                && mSnapClasses == oSnapshot.mSnapClasses
                && mSnapCbThread == oSnapshot.mSnapCbThread
                && mSnapThreads == oSnapshot.mSnapThreads;
        }

        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }

        public override string ToString()
        {
            return mSnapClasses + " Cb: " + mSnapCbThread + mSnapThreads;
        }
    }

    /// <summary>
    /// What the search keeps of a state seen: the record and external call counts then, and the
    /// scenario that reached it.
    /// </summary>
    public class TsmSnapdata
    {
        public int NrRecords;
        public int NrCalls;
        public TsmScenario Scenario;

        public TsmSnapdata(int iNrRecords, int iNrCalls, TsmScenario oScenario)
        {
            NrRecords = iNrRecords;
            NrCalls = iNrCalls;
            Scenario = oScenario;
        }
    }

    /// <summary>
    /// The natives one class offers now: client natives (negative) and server natives.
    /// </summary>
    public class TsmNativeLists
    {
        public List<int> ClientNatives = new List<int>();
        public List<int> ServerNatives = new List<int>();
    }
}
