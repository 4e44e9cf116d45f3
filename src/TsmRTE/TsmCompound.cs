/*
 * Implements a composite state whose orthogonal regions run one after another, both on entry and
 * for each trigger. Their separate outcomes are merged into one action on the caller's handler.
 * ExecuteTrigger first adds this state's prospect, lets the regions react, and falls back to
 * ExecuteTriggerCompound only if no region took the trigger. At most one region may request a
 * transition per step, and a second one throws. Exit walks the regions first and then calls
 * AtMyExit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace TsmRTE {

    public class TsmCompound : TsmState {
        /// <summary>
        /// Regions are filled by subclasses; the list order is the order in which they execute.
        /// </summary>
        protected List<TsmRegion> mRegions = new List<TsmRegion>();

        public override void Initial(TsmHandler oHandler) {
            ExecuteRegions(oHandler, false);
        }

        public override void ExecuteTrigger(TsmHandler oHandler) {
            TsmProspect eProspect = GetProspect(oHandler.Trigger.PortId, oHandler.Trigger.Command);
            // ORing the prospect in lets inner regions see that an enclosing level already expects
            // this trigger; TsmRegion checks the OK bit for this.
            oHandler.Prospect |= eProspect;

            ExecuteTriggerRegions(oHandler);
            if (false == oHandler.bTaken) { ExecuteTriggerCompound(oHandler); }
        }

        private void ExecuteTriggerRegions(TsmHandler oHandler) {
            ExecuteRegions(oHandler, true);
        }

        private void ExecuteRegions(TsmHandler oHandler, bool bTrigger) {
            // Accumulates flags across all regions; Index and TacSubFsm come from the single
            // region that requested a transition.
            TsmHandler hAll = new TsmHandler();
            foreach (var Region in mRegions) {
                TsmHandler hOne;
                if (true == bTrigger) {
                    // Each region gets a fresh handler so that one region's action and taken flag
                    // do not leak into the next; the prospect is copied down.
                    hOne = new TsmHandler(oHandler.Owner, oHandler.Trigger);
                    hOne.Prospect = oHandler.Prospect;
                    Region.ExecuteTrigger(hOne);
                }
                else {
                    hOne = new TsmHandler(oHandler.Owner);
                    // On entry, ENTER makes the region's handler loop run AtEntry and then
                    // Initial.
                    hOne.Action = TsmHandlerAction.ENTER;
                    Region.ExecuteHandler(hOne);
                }
                switch (hOne.Action) {
                    case TsmHandlerAction.TRANSITION:
                        // see if other regions are also seen as a sender for a transition
                        if (0 != (hAll.Action & (TsmHandlerAction.TRANSITION | TsmHandlerAction.TACTRANSITION))) {
                            // Action is combined with |=, so a TRANSITION or TACTRANSITION bit
                            // from an earlier region means two regions want to leave in the same
                            // step.
                            throw new TsmException(string.Format("9610: Multiple region transitions @ {0}", this));
                        }
                        hAll.Index = hOne.Index;
                        break;
                    case TsmHandlerAction.TACTRANSITION:
                        // see if other regions are also seen as a sender for a transition
                        if (0 != (hAll.Action & (TsmHandlerAction.TRANSITION | TsmHandlerAction.TACTRANSITION))) {
                            throw new TsmException(string.Format("9611: Multiple region transitions @ {0}", this));
                        }
                        hAll.Index = hOne.Index;
                        hAll.TacSubFsm = hOne.TacSubFsm;
                        break;
                    default:
                        break;
                }
                // The flags are ORed, so hAll.Action can hold several bits at once, such as
                // OK|FINAL.
                hAll.Action |= hOne.Action;
                hAll.bTaken |= hOne.bTaken;
            }
            HandlerTakeOver(oHandler, hAll);
            oHandler.bTaken |= hAll.bTaken;
        }

        private void HandlerTakeOver(TsmHandler oHandler, TsmHandler hAll) {
            // Picks one action by priority: TACTRANSITION, then TRANSITION, OK and GUARD; the
            // remaining checks are exact matches. For example, regions ending OK and FINAL give
            // OK, and NOK plus FINAL gives NOK.
            if (0 != (hAll.Action & (TsmHandlerAction.TACTRANSITION))) {
                oHandler.Action = TsmHandlerAction.TACTRANSITION;
                oHandler.Index = hAll.Index;
                oHandler.TacSubFsm = hAll.TacSubFsm;
                return;
            }
            if (0 != (hAll.Action & (TsmHandlerAction.TRANSITION))) {
                oHandler.Action = TsmHandlerAction.TRANSITION;
                oHandler.Index = hAll.Index;
                return;
            }
            if (0 != (hAll.Action & (TsmHandlerAction.OK))) {
                oHandler.Action = TsmHandlerAction.OK;
                return;
            }
            if (0 != (hAll.Action & (TsmHandlerAction.GUARD))) {
                oHandler.Action = TsmHandlerAction.GUARD;
                return;
            }
            // This is an exact comparison, so FINAL is passed up only when every region reported
            // FINAL and no other flag was set.
            if (hAll.Action == TsmHandlerAction.FINAL) {
                oHandler.Action = TsmHandlerAction.FINAL;
                return;
            }
            if (hAll.Action == TsmHandlerAction.NOK) {
                oHandler.Action = TsmHandlerAction.NOK;
                return;
            }
            if (hAll.Action == (TsmHandlerAction.NOK | TsmHandlerAction.FINAL)) {
                oHandler.Action = TsmHandlerAction.NOK;
                return;
            }
            oHandler.Action = TsmHandlerAction.NOK;
            // Any combination not matched above leaves NOK and throws.
            throw new TsmException(string.Format("TismBUG, HandlerTakeOver action @ {0}", this));
        }

        public virtual void ExecuteTriggerCompound(TsmHandler oHandler) {
            // By default the compound itself handles no trigger; subclasses override this for
            // their own transitions.
            oHandler.Action = TsmHandlerAction.NOK;
        }

        public virtual void AtMyExit(TsmHandler oHandler) {
        }

        public void ExitRegions(TsmHandler oHandler) {
            foreach (var Region in mRegions) {
                Region.AtExit(oHandler);
            }
        }

        public override void AtExit(TsmHandler oHandler) {
            // Inner regions exit before this state's own exit action.
            ExitRegions(oHandler);
            AtMyExit(oHandler);
        }

        public override string TsmSnap() {
            StringBuilder sb = new StringBuilder();
            // Produces text such as "[S:|a|b]", with one bar-prefixed entry for each region.
            sb.Append("[" + this.TsmName + ":");
            foreach (var Region in mRegions) {
                sb.Append("|" + Region.TsmSnap());
            }
            return sb.ToString() + "]";
        }

        public override void TsmCheckVisit() {
            foreach (var Region in mRegions) {
                Region.TsmCheckVisit();
            }
        }
    }
}
