using System;

namespace TsmRTE {
    // the state function snaps any event together with the effected class, and subsm
    public class TsmHandler {

        public TsmClass Owner;
        public TsmTrigger Trigger;
        public TsmSubFsm TacSubFsm;

        public TsmHandlerAction Action = TsmHandlerAction.NONE;
        /// <summary>
        /// Transition index, or -1 until a transition is chosen.
        /// </summary>
        public int Index = -1;
        public TsmProspect Prospect = TsmProspect.NOK;
        public bool bTaken = false;

        public TsmHandler() {
        }

        public TsmHandler(TsmClass oOwner) {
            Owner = oOwner;
        }

        public TsmHandler(TsmClass oOwner, TsmTrigger oTrigger) {
            Owner = oOwner;
            Trigger = oTrigger;
        }
    }
}
