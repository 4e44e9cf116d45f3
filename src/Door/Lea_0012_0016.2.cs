using System;
using TsmRTE;

namespace Door {
 /// <summary>
 /// Client state Closed. CbOpened loads transition 21 and CbClosed loads transition 22. Transition
 /// 27, loaded by Initial, leads to ChoiceState.
 /// </summary>
 public class  Lea_0012_0016 : TsmLeaf {
 
 
    public Lea_0012_0016 ( TsmBase oParent ){
     TsmName = "Closed" ; TsmParent = oParent;
    
     mNrTransitions = 3; mTransitions = new TsmTransition[ mNrTransitions ];
    
     // Transition 22 is labelled CbOpened, but Port___CbClosed is the method that loads it. The
     // handler code decides which trigger fires.
     mTransitions[0] = new TsmTransition ( 21, "( ClientCheckPsm >> Closed ) => ( ClientCheckPsm >> Opening ) : CbOpened [ CbOpened.responseId == requestId ]");
mTransitions[1] = new TsmTransition ( 22, "( ClientCheckPsm >> Closed ) => ( ClientCheckPsm >> Closed ) : CbOpened");
mTransitions[2] = new TsmTransition ( 27, "( ClientCheckPsm >> Closed ) => ( ClientCheckPsm >> ChoiceState )");
    }
    
    
   
   
   /// <summary>
   /// Initial loads transition 27, so entering Closed makes the region move on to ChoiceState.
   /// </summary>
   public override void Initial ( TsmHandler oHandler ){
    oHandler.Action = TsmHandlerAction.TRANSITION; 
    oHandler.Index = 27;
    mTransitions[ 2 ].bVisit = true ;
   }
   /// <summary>
   /// The responseId parameter is never read, so any CbOpened value is accepted here.
   /// </summary>
   public void Port___CbOpened ( int responseId, TsmHandler oHandler ){
    oHandler.Action = TsmHandlerAction.TRANSITION;
    oHandler.Index = 21;
    oHandler.bTaken = true;
    mTransitions[0].bVisit = true;
   }
   public void Port___CbClosed ( int responseId, TsmHandler oHandler ){
    oHandler.Action = TsmHandlerAction.TRANSITION;
    oHandler.Index = 22;
    oHandler.bTaken = true;
    mTransitions[1].bVisit = true;
   }

   public void Tra_0012_0027 ( TsmHandler oHandler ){ 
    AtEntry ( oHandler );
    Initial ( oHandler );
    }
   
   
   public override void AtEntry ( TsmHandler oHandler ){
    bVisit = true ;
   }
  
   
   /// <summary>
   /// Only door callbacks on port 10 are accepted, and any other trigger gets NOK.
   /// </summary>
   public override TsmProspect GetProspect ( int PortId, int Command ){
    switch ( PortId ){
     case 10 :
     switch ( Command ){
      case 1 :
      return TsmProspect.OK;
case 2 :
      return TsmProspect.OK;
     }
    break ;
    }
    return TsmProspect.NOK;
   }
  
   public override void ExecuteTrigger ( TsmHandler oHandler ){
    switch ( oHandler.Trigger.PortId ){
     case 10 :
     switch ( oHandler.Trigger.Command ){
      case 1 : TsmTrigger_ICbDoor___CbOpened pCbOpened = (TsmTrigger_ICbDoor___CbOpened) oHandler.Trigger;
    Port___CbOpened( pCbOpened.responseId, oHandler );
    break;
case 2 : TsmTrigger_ICbDoor___CbClosed pCbClosed = (TsmTrigger_ICbDoor___CbClosed) oHandler.Trigger;
    Port___CbClosed( pCbClosed.responseId, oHandler );
    break;

      // An unknown command sets NOK and does not throw, so the runtime can reject the trigger.
      default : oHandler.Action = TsmHandlerAction.NOK; break;
     }
    break ;

    default : oHandler.Action = TsmHandlerAction.NOK;
        break ;
   }
   }
   
   public override Boolean ExecuteTransition ( TsmHandler oHandler ){
    Boolean bLeft = false;
    switch ( oHandler.Index ){

     case 27 :
     Tra_0012_0027( oHandler );
 break;

     default : throw new TsmException ( "Unknown Index " + oHandler.Index );
    }
    return bLeft;
   }
  }
}
