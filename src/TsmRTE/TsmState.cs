/*
 * Defines the base for every state kind, holding visit flags for coverage reporting and a
 * transition table. ExecuteHandler runs a loop that turns the action on a handler into calls to
 * the overridable entry, initial, transition and triggerless hooks until a terminal action is
 * reached. Subclasses drive the loop by changing the action inside those hooks. TsmCheckVisit
 * reports the state and each transition not marked as visited.
 */
using System;
namespace TsmRTE {

    public class TsmTransition {
        /// <summary>
        /// TsmCheckVisit reads this flag, and FromTo is the text it reports for an unvisited
        /// transition.
        /// </summary>
        public bool bVisit = false;
        public int Unr = -1;
        public string FromTo = "";
        public TsmTransition(int iUnr, string sFromTo) {
            Unr = iUnr;
            FromTo = sFromTo;
        }
    }

    public class TsmState: TsmBase {

        // common checking for state
        public bool bVisit = false; // remember for final report
        /// <summary>
        /// TsmCheckVisit reads only the first mNrTransitions entries of mTransitions.
        /// </summary>
        public int mNrTransitions = 0; // transtions for testing
        public TsmTransition[] mTransitions = null;

        public virtual void AtEntry(TsmHandler oHandler) {
        }

        public virtual void AtExit(TsmHandler oHandler) {
        }

        public virtual void Initial(TsmHandler oHandler) {
        }

        public virtual void Entrypoint(TsmHandler oHandler) {
        }

        public virtual void ExecuteTrigger(TsmHandler oHandler) {
            oHandler.Action = TsmHandlerAction.NOK;
        }

        public virtual void ExecuteTriggerless(TsmHandler oHandler) {
            oHandler.Action = TsmHandlerAction.NOK;
        }

        /// <summary>
        /// Returning true ends the handler loop after a transition; an override returns false to
        /// keep looping on the action it has set.
        /// </summary>
        public virtual bool ExecuteTransition(TsmHandler oHandler) {
            return true;
        }

        // execute any action
        public void ExecuteHandler(TsmHandler oHandler) {
            bool bFinished = false;
            do {
                // For example, ENTER runs AtEntry and then Initial; if Initial sets OK, the next
                // pass ends the loop. The ENTER, INITIAL and ENTRYPOINT branches rely on their
                // hooks to change the action, otherwise the same case repeats.
                switch (oHandler.Action) {
                    case TsmHandlerAction.TRANSITION:
                    case TsmHandlerAction.TACTRANSITION:
                        bFinished = ExecuteTransition(oHandler);
                        break;
                    case TsmHandlerAction.EXITPOINT:
                        // An exit point is turned into a transition and handed upward instead of
                        // being run here.
                        oHandler.Action = TsmHandlerAction.TRANSITION;
                        bFinished = true;
                        break;
                    case TsmHandlerAction.ENTER:
                        AtEntry(oHandler);
                        Initial(oHandler);
                        break;
                    case TsmHandlerAction.INITIAL:
                        Initial(oHandler);
                        break;
                    case TsmHandlerAction.ENTRYPOINT:
                        AtEntry(oHandler);
                        Entrypoint(oHandler);
                        break;
                    case TsmHandlerAction.NOK:
                    case TsmHandlerAction.GUARD:
                    case TsmHandlerAction.OK:
                        bFinished = true;
                        break;
                    case TsmHandlerAction.FINAL:
                    case TsmHandlerAction.QUIT:
                        // FINAL and QUIT run the triggerless hook once and then stop, whatever
                        // action the hook sets.
                        ExecuteTriggerless(oHandler);
                        bFinished = true;
                        break;
                    default:
                        // Any action not listed, including NONE, throws.
                        throw new TsmException(string.Format("TsmHandlerAction '{0}' @ '{1}", oHandler.Action, this));
                }
            } while (false == bFinished);
        }

        public virtual TsmProspect GetProspect(int PortId, int Command) {
            return TsmProspect.NOK;
        }

        public virtual string TsmSnap() {
            return TsmName;
        }

        // see if state was visited during simulation
        public virtual void TsmCheckVisit() {
            if (false == bVisit) {
                TsmRecorder.UnvisitedState(FullName());
            }
            for (int i = 0; i < mNrTransitions; i++) {
                if (false == mTransitions[i].bVisit) {
                    TsmRecorder.UnvisitedTransition(FullName(), mTransitions[i].FromTo);
                }
            }
        }
    }
}
