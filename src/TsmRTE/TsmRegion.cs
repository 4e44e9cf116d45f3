/*
 * Implements a region, which holds one current state and forwards triggers to it. It skips
 * forwarding when the region has already finished or when the trigger's prospect rules the trigger
 * out here. Once the region reaches FINAL, it answers FINAL to every further trigger until AtExit
 * resets it.
 */
using System;

namespace TsmRTE {
    public class TsmRegion : TsmState {
        protected int mNrStates = 0;
        protected TsmState[] mStates = null;
        protected TsmState mCurrentState = null;
        protected bool mbFinal = false;

        /// <summary>
        /// Subclasses must override this to pick a starting state; the base version always throws.
        /// </summary>
        public override void Initial(TsmHandler oHandler) { throw new TsmException(string.Format("9600: Region without Initial state @ {0}", this)); }

        public override void ExecuteTrigger(TsmHandler oHandler) {
            if (true == mbFinal) {
                oHandler.Action = TsmHandlerAction.FINAL;
            }
            else {
                // check prospects
                switch (GetProspect(oHandler.Trigger.PortId, oHandler.Trigger.Command)) {
                    // NOK means this region does not expect the trigger. ANY steps aside whenever
                    // an enclosing level has already set the OK prospect bit.
                    case TsmProspect.NOK:
                        oHandler.Action = TsmHandlerAction.NOK;
                        return;
                    case TsmProspect.ANY:
                        if ((TsmProspect.OK & oHandler.Prospect) != 0) {
                            oHandler.Action = TsmHandlerAction.NOK;
                            return;
                        }
                        break;
                }

                // execute current state(s)
                mCurrentState.ExecuteTrigger(oHandler);
                // The current state reacts first, then its handler loop runs the resulting entries
                // or transitions, and then the region's own loop processes whatever action
                // remains.
                mCurrentState.ExecuteHandler(oHandler);
                ExecuteHandler(oHandler);

                // define region final
                mbFinal = (oHandler.Action == TsmHandlerAction.FINAL);
            }
        }

        public override void ExecuteTriggerless(TsmHandler oHandler) {
        }

        public override void AtExit(TsmHandler oHandler) {
            if (null != mCurrentState) {
                mCurrentState.AtExit(oHandler);
                // After exit the current state is null, so TsmSnap returns an empty string.
                Reset();
            }
        }

        public void Reset() {
            mCurrentState = null;
            mbFinal = false;
        }

        public override string TsmSnap() {
            if (null == mCurrentState) {
                return ( "");
            }
            else {
                return(mCurrentState.TsmSnap());
            }
        }

        public override void TsmCheckVisit() {
            for (int i = 0; i < mNrStates; i++) {
                mStates[i].TsmCheckVisit();
            }
        }
    }
}
