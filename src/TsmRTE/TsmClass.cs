/*
 * Serves as the base for state-machine classes. Each holds an array of top-level machines,
 * receives triggers through the overridable ExecuteTrigger, and offers empty lifecycle hooks for
 * subclasses. TsmMention registers the instance in a caller-supplied root list and obtains its
 * sequence id. TsmReset1 exits every machine and TsmReset2 re-initialises them, while TsmSnap
 * builds a cached state string that TsmReset1 invalidates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting.Contexts;
using System.Text;

namespace TsmRTE {

    public class TsmClass : TsmBase {
        /// <summary>
        /// Marks native triggers with port id -1 so they can be told apart from port-delivered
        /// ones.
        /// </summary>
        public const int NativePortId = -1;

        public TsmFsm[] oFsms;

        // manage sequence diagram id's
        public bool IsMock = false;
        /// <summary>
        /// Stays 0 until TsmMention runs; TsmRecorder treats only ids above 0 as registered
        /// sources.
        /// </summary>
        public int SeqId;

        // existing snap (for performance)
        public string SnapState = null;
        /// <summary>
        /// Appended fresh on every TsmSnap call and never part of the cached SnapState.
        /// </summary>
        public string SnapCall = "";

        // hook for tester injections
        public virtual void SetProxyUser(TsmProxyUser oProxyUser) {
        }

        public virtual TsmInterfacePort GetProvidedInterface(string sPortName) {
            // Both port methods throw, and log via TsmException, so any subclass with ports must
            // override them.
            throw new TsmException(string.Format("9500: GetProvidedInterface should be overridden for '{0}' @ '{1}", sPortName, this));
        }

        public virtual void SetRequiredInterface(string sPortName, TsmInterfacePort oProvidedInterface) {
            throw new TsmException(string.Format("9510: SetRequiredInterface should be overridden for '{0}' @ '{1}", sPortName, this));
        }

        public virtual void ExecuteTrigger(TsmTrigger oTrigger) {
        }

        // execute a native trigger
        public void ExecuteNative(int iCmd) {
            // Wraps a bare command in a trigger tagged with NativePortId and routes it through the
            // normal ExecuteTrigger path.
            TsmTrigger oTrigger = new TsmTrigger(iCmd);
            oTrigger.PortId = NativePortId;
            this.ExecuteTrigger(oTrigger);
        }

        public virtual void TsmInitialise(object oObject) {
        }

        public virtual void TsmConnect(object oObject) {
        }

        public virtual void TsmPrepare(object oObject) {
        }

        public virtual void TsmRun(object oObject) {
        }

        public virtual void TsmHalt(object oObject) {
        }

        public virtual void TsmCease(object oObject) {
        }

        public virtual void TsmDisconnect(object oObject) {
        }

        public virtual void TsmTerminate(object oObject) {
        }

        public void TsmMention(object oObject) {
            // oObject must be a List<TsmClass>; any other type makes the cast throw.
            List<TsmClass> oRootClasses = (List<TsmClass>)oObject;
            oRootClasses.Add(this);
            SeqId = Tsm.SeqClass(FullName());
        }

        public void TsmReset1() {
            // oFsms must already be filled; each machine gets its own handler owned by this
            // instance.
            for (int i = 0; i < oFsms.Count(); i++) {
                oFsms[i].TsmReset1(new TsmHandler(this));
            }
            // Exiting changes the states, so the cached snap is dropped; within this class only
            // TsmReset1 clears it.
            SnapState = null;
        }

        public void TsmReset2() {
            for (int i = 0; i < oFsms.Count(); i++) {
                oFsms[i].TsmReset2(new TsmHandler(this));
            }
        }

        public string TsmSnap() {
            // The string is rebuilt only when the cache is null; for example, a class "C" with two
            // machines gives "{C/<snap1>/<snap2>}" followed by SnapCall.
            if (null == SnapState) {
                StringBuilder sb = new StringBuilder();
                sb.Append("{" + this.TsmName);
                for (int i = 0; i < oFsms.Count(); i++) {
                    sb.Append("/" + oFsms[i].TsmSnap());
                }
                SnapState = sb.ToString() + "}";
            }
            return SnapState + SnapCall;
        }

        public virtual void TsmCheckVisit() {
            for (int i = 0; i < oFsms.Count(); i++) {
                oFsms[i].TsmCheckVisit();
            }
        }
    }
}
