/*
 * Pairs a trigger with the class instance that should receive it. Both are fixed at construction,
 * and Snap returns the trigger's text form.
 */
using System.Runtime.Remoting.Contexts;

namespace TsmRTE {
    // binds an event to a target class
    public class TsmEnvelope {
        private TsmTrigger mTrigger;
        private TsmClass mTarget;

        public TsmEnvelope(TsmTrigger oTrigger, TsmClass oTarget) {
            mTrigger = oTrigger;
            mTarget = oTarget;
        }

        public TsmTrigger Trigger { get { return mTrigger; } }
        public TsmClass Target { get { return mTarget; } }

        public string Snap() {
            return Trigger.Snap();
        }
    }
}
