/*
 * Implements a top-level state machine as a compound state. It reports triggers that neither a
 * region nor the fallback took to the recorder as unhandled, and ends triggerless processing with
 * QUIT. TsmClass uses its two reset steps: exit all regions, then run Initial again.
 */
using System;
using System.Runtime.Remoting.Contexts;

namespace TsmRTE {
    public class TsmFsm : TsmCompound {

        public void ExecuteTriggerFsm(TsmHandler oHandler) {
            ExecuteTrigger(oHandler);

            if (false == oHandler.bTaken) {
                TsmRecorder.UnhandledFunction(oHandler.Trigger.ToString()
                    + " @ " + this.TsmName + " (" + this.ToString() + ")");
            }
        }

        public override void ExecuteTriggerless(TsmHandler oHandler) {
            oHandler.Action = TsmHandlerAction.QUIT;
        }

        // reset entrance (for mocks)
        public void TsmReset1(TsmHandler oHandler) {
            AtExit(oHandler);
        }

        // reset second time(for scenarios)
        public void TsmReset2(TsmHandler oHandler) {
            Initial(oHandler);
        }

        public override string TsmSnap() {
            return ":" + base.TsmSnap();
        }
    }
}
