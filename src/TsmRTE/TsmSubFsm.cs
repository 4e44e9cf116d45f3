/*
 * Implements a state that embeds a whole nested machine and delegates triggers, entry and exit to
 * it. A FINAL or QUIT result from the nested machine is passed to this state's triggerless hook.
 * SwapFsms exchanges the embedded machine with another one and swaps their parent links, so names
 * resolve where each machine now sits.
 */
using System;
using System.Runtime.Remoting.Contexts;

namespace TsmRTE {
    public class TsmSubFsm : TsmState {
        protected TsmFsm oFsm;

        public override void ExecuteTrigger(TsmHandler oHandler) {
            TsmProspect eProspect = GetProspect(oHandler.Trigger.PortId, oHandler.Trigger.Command);
            oHandler.Prospect |= eProspect;

            oFsm.ExecuteTrigger(oHandler);
            oFsm.ExecuteHandler(oHandler);
            // When the nested machine ends, this state's triggerless hook decides what follows.
            if (oHandler.Action == TsmHandlerAction.FINAL) {
                // sort of do execute triggerless for final
                ExecuteTriggerless(oHandler);
            }
            else if (oHandler.Action == TsmHandlerAction.QUIT) {
                // This state's own transitions are tried only when nothing inside took the
                // trigger.
                ExecuteTriggerless(oHandler); // execute quit
            }
            else if (false == oHandler.bTaken) { ExecuteTriggerSubFsm(oHandler); }
        }

        public virtual void ExecuteTriggerSubFsm(TsmHandler oHandler) {
            oHandler.Action = TsmHandlerAction.NOK;
        }

        public override void Initial(TsmHandler oHandler) {
            // Forcing ENTER makes the nested machine run AtEntry and then Initial.
            oHandler.Action = TsmHandlerAction.ENTER;
            oFsm.ExecuteHandler(oHandler);
            if (oHandler.Action == TsmHandlerAction.FINAL) { ExecuteTriggerless(oHandler); }
            if (oHandler.Action == TsmHandlerAction.QUIT) { ExecuteTriggerless(oHandler); }
        }

        public virtual void AtMyExit(TsmHandler oHandler) {
        }

        public override void AtExit(TsmHandler oHandler) {
            oFsm.AtExit(oHandler);
            AtMyExit(oHandler);
        }

        // tsm virtual or combi machine use and reuse

        public TsmFsm SwapFsms(TsmFsm Target2Source) {
            // For example, if this holds A with parent X and B with parent Y is passed in, it then
            // holds B with parent X, A gets parent Y, and A is returned.
            TsmFsm RetValFsm = this.oFsm;
            TsmBase RetValParent = this.oFsm.TsmParent;

            this.oFsm = Target2Source;
            RetValFsm.TsmParent = Target2Source.TsmParent;
            this.oFsm.TsmParent = RetValParent;
            return RetValFsm;
        }

        public override string TsmSnap() {
            return this.TsmName + "+" + oFsm.TsmSnap();
        }

        public override void TsmCheckVisit() {
            oFsm.TsmCheckVisit();
        }
    }
}
