/*
 * Represents a trigger as a command number on a port id, plus a rendezvous state for synchronous
 * returns. Ready moves WAIT to READY, and calling it while IDLE or already READY is counted by the
 * recorder as a sync-return error.
 */
using System.Runtime.Remoting.Contexts;

namespace TsmRTE {
    // the triggers for state machines
    public class TsmTrigger {

        public int PortId;
        public int Command;
        public TsmRvState RvState = TsmRvState.IDLE;
        public bool IsForeign = false;

        public TsmTrigger(int iCmd) {
            Command = iCmd;
        }

        public void Ready() {
            switch (RvState) {
                case TsmRvState.IDLE:
                    TsmRecorder.SyncReturnError("**** RENDEZ-VOUS IDLE ");
                    break;
                case TsmRvState.WAIT:
                    RvState = TsmRvState.READY;
                    break;
                case TsmRvState.READY:
                    TsmRecorder.SyncReturnError("**** RENDEZ-VOUS READY ");
                    break;
                default:
                    break;
            }
        }

        public string Snap() {
            // For example, port 2 with command 7 gives " 2.7", with a leading space.
            return " " + PortId + "." + Command;
        }
    }
}
