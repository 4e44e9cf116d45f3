/*
 * Wraps the server's single region as a state machine named "ServerCheckPsm" with no transitions
 * of its own; entering it only sets its visit flag.
 */
namespace Door {
    
    
    public class Fsm_0033_0035 : TsmRTE.TsmFsm {
        
        private Reg_0035_0036 oReg_0035_0036;
        
        public Fsm_0033_0035(TsmRTE.TsmBase oParent) {
            this.TsmName = "ServerCheckPsm";
            this.TsmParent = oParent;
            this.oReg_0035_0036 = new Reg_0035_0036(this);
            this.mRegions.Add(this.oReg_0035_0036);
            this.mNrTransitions = 0;
        }
        
        public override void AtEntry(TsmRTE.TsmHandler oHandler) {
            this.bVisit = true;
        }
    }
}
