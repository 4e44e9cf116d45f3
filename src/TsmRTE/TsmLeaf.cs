/*
 * Represents a leaf state: Initial reports OK at once, and ExecuteTrigger answers NOK unless a
 * subclass overrides it.
 */
using System;

namespace TsmRTE {
    public class TsmLeaf : TsmState {
        public override void Initial(TsmHandler oHandler) {
            oHandler.Action = TsmHandlerAction.OK;
        }

        public override void ExecuteTrigger(TsmHandler oHandler) {
            oHandler.Action = TsmHandlerAction.NOK;
        }
    }
}
