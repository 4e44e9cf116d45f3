/*
 * Holds the one region of the server state machine: an initial state and four leaf states, kept in
 * an array of five. GetProspect tells whether a port and command pair may fire. ExecuteTransition
 * takes a transition index and switches to the matching method. Each method first runs the owning
 * server's action, where there is one, and then sets the current state and enters it. As a result,
 * the action always completes before the new state is entered.
 */
namespace Door {
    
    
    public class Reg_0035_0036 : TsmRTE.TsmRegion {
        
        private Ini_0036_0037 oIni_0036_0037;
        
        private Lea_0036_0038 oLea_0036_0038;
        
        private Lea_0036_0039 oLea_0036_0039;
        
        private Lea_0036_0040 oLea_0036_0040;
        
        private Lea_0036_0041 oLea_0036_0041;
        
        public Reg_0035_0036(TsmRTE.TsmBase oParent) {
            this.TsmName = "";
            this.TsmParent = oParent;
            this.oIni_0036_0037 = new Ini_0036_0037(this);
            this.oLea_0036_0038 = new Lea_0036_0038(this);
            this.oLea_0036_0039 = new Lea_0036_0039(this);
            this.oLea_0036_0040 = new Lea_0036_0040(this);
            this.oLea_0036_0041 = new Lea_0036_0041(this);
            this.mNrStates = 5;
            this.mStates = new TsmRTE.TsmState[this.mNrStates];
            this.mStates[0] = this.oIni_0036_0037;
            this.mStates[1] = this.oLea_0036_0038;
            this.mStates[2] = this.oLea_0036_0039;
            this.mStates[3] = this.oLea_0036_0040;
            this.mStates[4] = this.oLea_0036_0041;
        }
        
        /// <summary>
        /// Clears the final flag, then enters the initial state with an ENTER action.
        /// </summary>
        public override void Initial(TsmRTE.TsmHandler oHandler) {
            this.mbFinal = false;
            oHandler.Action = TsmRTE.TsmHandlerAction.ENTER;
            this.oIni_0036_0037.ExecuteHandler(oHandler);
        }
        
        /// <summary>
        /// Transition 42 enters the leaf state at array index 1 and runs no server action.
        /// </summary>
        public void Tra_0036_0042(TsmRTE.TsmHandler oHandler) {
            this.mCurrentState = this.oLea_0036_0038;
            this.mCurrentState.ExecuteHandler(oHandler);
        }
        
        /// <summary>
        /// Transition 44 sends CbOpened with the stored id, then enters the leaf state at array
        /// index 3.
        /// </summary>
        public void Tra_0036_0044(TsmRTE.TsmHandler oHandler) {
            ((Cla_0005_0033)(oHandler.Owner)).Function_1008(oHandler);
            this.mCurrentState = this.oLea_0036_0040;
            this.mCurrentState.ExecuteHandler(oHandler);
        }
        
        /// <summary>
        /// Transition 46 sends CbClosed, then enters the same leaf state that transition 42 enters.
        /// </summary>
        public void Tra_0036_0046(TsmRTE.TsmHandler oHandler) {
            ((Cla_0005_0033)(oHandler.Owner)).Function_1009(oHandler);
            this.mCurrentState = this.oLea_0036_0038;
            this.mCurrentState.ExecuteHandler(oHandler);
        }
        
        /// <summary>
        /// Transitions 43 and 48 both store an Open request id and lead to the leaf at index 2.
        /// They call different server functions, but those two functions behave identically.
        /// </summary>
        public void Tra_0036_0043(TsmRTE.TsmHandler oHandler) {
            ((Cla_0005_0033)(oHandler.Owner)).Function_1010(oHandler);
            this.mCurrentState = this.oLea_0036_0039;
            this.mCurrentState.ExecuteHandler(oHandler);
        }
        
        public void Tra_0036_0048(TsmRTE.TsmHandler oHandler) {
            ((Cla_0005_0033)(oHandler.Owner)).Function_1011(oHandler);
            this.mCurrentState = this.oLea_0036_0039;
            this.mCurrentState.ExecuteHandler(oHandler);
        }
        
        /// <summary>
        /// Transitions 47 and 45 likewise both store a Close request id and lead to the leaf at
        /// index 4.
        /// </summary>
        public void Tra_0036_0047(TsmRTE.TsmHandler oHandler) {
            ((Cla_0005_0033)(oHandler.Owner)).Function_1012(oHandler);
            this.mCurrentState = this.oLea_0036_0041;
            this.mCurrentState.ExecuteHandler(oHandler);
        }
        
        public void Tra_0036_0045(TsmRTE.TsmHandler oHandler) {
            ((Cla_0005_0033)(oHandler.Owner)).Function_1013(oHandler);
            this.mCurrentState = this.oLea_0036_0041;
            this.mCurrentState.ExecuteHandler(oHandler);
        }
        
        /// <summary>
        /// Only four port and command pairs return OK: commands 44 and 46 on port -1, and commands
        /// 3 and 4 on port 34, which is the id the server gives its provided port. For example,
        /// (34, 3) gives OK, while (34, 5) and (-1, 3) give NOK.
        /// </summary>
        public override TsmRTE.TsmProspect GetProspect(int PortId, int Command) {
            if ((PortId == -1)) {
                if ((Command == 44)) {
                    return TsmRTE.TsmProspect.OK;
                }
                if ((Command == 46)) {
                    return TsmRTE.TsmProspect.OK;
                }
            }
            else {
                if ((PortId == 34)) {
                    if ((Command == 3)) {
                        return TsmRTE.TsmProspect.OK;
                    }
                    if ((Command == 4)) {
                        return TsmRTE.TsmProspect.OK;
                    }
                }
            }
            return TsmRTE.TsmProspect.NOK;
        }
        
        /// <summary>
        /// Unknown indexes throw TsmException; bLeft is never set, so every known index returns
        /// false.
        /// </summary>
        public override bool ExecuteTransition(TsmRTE.TsmHandler oHandler) {
            bool bLeft = false;
            switch (oHandler.Index) {
                case 42:
                    this.Tra_0036_0042(oHandler);
                    break;
                case 44:
                    this.Tra_0036_0044(oHandler);
                    break;
                case 46:
                    this.Tra_0036_0046(oHandler);
                    break;
                case 43:
                    this.Tra_0036_0043(oHandler);
                    break;
                case 48:
                    this.Tra_0036_0048(oHandler);
                    break;
                case 47:
                    this.Tra_0036_0047(oHandler);
                    break;
                case 45:
                    this.Tra_0036_0045(oHandler);
                    break;
                default:
                    throw new TsmRTE.TsmException(("Unknown Index " 
                                    + oHandler.Index));
            }
            return bLeft;
        }
    }
}
