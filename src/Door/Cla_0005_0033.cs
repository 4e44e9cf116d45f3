/*
 * Acts as the server side of the door check protocol. Its provided IDoor port receives Open and
 * Close triggers, and ExecuteTrigger wraps each one in a handler and passes it to the single state
 * machine. The region's transitions call the numbered functions here. These either store the
 * trigger's request id in responseId or send CbOpened or CbClosed with that stored id over the
 * callback port. Setup runs in order: TsmInitialise gives the provided port id 34 and the
 * messager, TsmConnect points the messager at this instance, and TsmPrepare enters the state
 * machine.
 */
namespace Door {
    
    
    public class Cla_0005_0033 : TsmRTE.TsmProtocolClass {
        
        private Fsm_0033_0035 oFsm_0033_0035;

        private TsmIPort_IDoor TsmPI__Port;

        /// <summary>
        /// Callback port; it stays null until SetRequiredInterface receives "Port", so a callback
        /// function run before that throws NullReferenceException.
        /// </summary>
        private TsmIPort_ICbDoor Port;

        private TsmRTE.TsmPSPort mPSMessager;

        /// <summary>
        /// Id of the latest Open or Close request, echoed back in callbacks; a callback sent before
        /// any request carries 0.
        /// </summary>
        private int responseId = 0;

        public Cla_0005_0033(TsmRTE.TsmBase oParent, string sInstanceName) {
            this.TsmName = sInstanceName;
            this.TsmParent = oParent;
            this.oFsm_0033_0035 = new Fsm_0033_0035(this);
            this.TsmPI__Port = new TsmIPort_IDoor(this);
            this.mPSMessager = new TsmRTE.TsmPSPort();
            this.oFsms = new TsmRTE.TsmFsm[1];
            this.oFsms[0] = this.oFsm_0033_0035;
        }

        /// <summary>
        /// Only the exact name "Port" matches; any other name throws TsmException, and the message
        /// includes that name.
        /// </summary>
        public override TsmRTE.TsmInterfacePort GetProvidedInterface(string sPortName) {
            string sMessage;
            switch (sPortName) {
                case "Port":
                    return this.TsmPI__Port;
            }
            sMessage = (("No port \'" 
                        + (sPortName + "\' @ ( Xmi > Data > Protocols > DoorCheckProtocol > Server )")));
            throw new TsmRTE.TsmException(sMessage);
        }

        public override void SetRequiredInterface(string sPortName, TsmRTE.TsmInterfacePort oProvidedInterface) {
            string sMessage;
            switch (sPortName) {
                case "Port":
                    // A provided interface of any other type makes this cast throw
                    // InvalidCastException.
                    this.Port = ((TsmIPort_ICbDoor)(oProvidedInterface));
                    this.Port.Source = this;
                    break;
                default:
                    sMessage = (("No port \'" 
                                + (sPortName + "\' @ ( Xmi > Data > Protocols > DoorCheckProtocol > Server )")));
                    throw new TsmRTE.TsmException(sMessage);
            }
        }

        /// <summary>
        /// SnapCall holds the trigger's snapshot only while the state machine runs; both snapshot
        /// fields are reset afterwards.
        /// </summary>
        public override void ExecuteTrigger(TsmRTE.TsmTrigger oTrigger) {
            this.SnapCall = oTrigger.Snap();
            TsmRTE.TsmHandler oHandler = new TsmRTE.TsmHandler(this, oTrigger);
            this.oFsm_0033_0035.ExecuteTriggerFsm(oHandler);
            this.SnapCall = "";
            this.SnapState = null;
        }

        public void Function_1008(TsmRTE.TsmHandler oHandler) {
            this.Port.CbOpened(this.responseId);
        }

        public void Function_1009(TsmRTE.TsmHandler oHandler) {
            this.Port.CbClosed(this.responseId);
        }

        /// <summary>
        /// Function_1010 and Function_1011 do the same thing; the cast assumes the handler's
        /// trigger is an Open trigger.
        /// </summary>
        public void Function_1010(TsmRTE.TsmHandler oHandler) {
            TsmTrigger_IDoor___Open pOpen = ((TsmTrigger_IDoor___Open)(oHandler.Trigger));
            int requestId = pOpen.requestId;
            this.responseId = requestId;
        }

        public void Function_1011(TsmRTE.TsmHandler oHandler) {
            TsmTrigger_IDoor___Open pOpen = ((TsmTrigger_IDoor___Open)(oHandler.Trigger));
            int requestId = pOpen.requestId;
            this.responseId = requestId;
        }

        /// <summary>
        /// Same as the Open case, but for Close triggers; two transitions call these two identical
        /// functions.
        /// </summary>
        public void Function_1012(TsmRTE.TsmHandler oHandler) {
            TsmTrigger_IDoor___Close pClose = ((TsmTrigger_IDoor___Close)(oHandler.Trigger));
            int requestId = pClose.requestId;
            this.responseId = requestId;
        }

        public void Function_1013(TsmRTE.TsmHandler oHandler) {
            TsmTrigger_IDoor___Close pClose = ((TsmTrigger_IDoor___Close)(oHandler.Trigger));
            int requestId = pClose.requestId;
            this.responseId = requestId;
        }

        public override void TsmInitialise(object oObject) {
            // Port id 34 is the port on which the region's GetProspect accepts commands 3 and 4.
            this.TsmPI__Port.PortId = 34;
            this.TsmPI__Port.Messager = this.mPSMessager;
        }

        public override void TsmConnect(object oObject) {
            this.mPSMessager.Target = this;
        }

        public override void TsmPrepare(object oObject) {
            TsmRTE.TsmHandler oHandler = new TsmRTE.TsmHandler(this);
            oHandler.Action = TsmRTE.TsmHandlerAction.ENTER;
            this.oFsm_0033_0035.ExecuteHandler(oHandler);
        }
    }
}
