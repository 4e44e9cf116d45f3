/*
 * Defines the pseudo-state types. The final state answers FINAL on entry, on every trigger and in
 * triggerless processing, so a region stays final once it reaches it.
 */
using System;
using System.Runtime.Remoting.Contexts;

namespace TsmRTE {

    public class TsmPseudo : TsmState {
        public TsmPseudo() : base() { }
    }

    public class TsmFinal : TsmPseudo {

        public override void Initial(TsmHandler oHandler) {
            oHandler.Action = TsmHandlerAction.FINAL;
        }

        public override void ExecuteTrigger(TsmHandler oHandler) {
            oHandler.Action = TsmHandlerAction.FINAL;
        }

        public override void ExecuteTriggerless(TsmHandler oHandler) {
            oHandler.Action = TsmHandlerAction.FINAL;
        }
    }
}
