using System;
using TsmRTE;

namespace Door {
 /// <summary>
 /// Client state Opening. CbClosed loads transition 23 and CbOpened loads transition 24. Initial
 /// loads transition 29, which leads to ChoiceState.
 /// </summary>
 public class  Lea_0012_0017 : TsmLeaf {
 
 
    public Lea_0012_0017 ( TsmBase oParent ){
     TsmName = "Opening" ; TsmParent = oParent;
    
     mNrTransitions = 3; mTransitions = new TsmTransition[ mNrTransitions ];
    
     mTransitions[0] = new TsmTransition ( 23, "( ClientCheckPsm >> Opening ) => ( ClientCheckPsm >> Closing ) : CbOpen");
mTransitions[1] = new TsmTransition ( 24, "( ClientCheckPsm >> Opening ) => ( ClientCheckPsm >> Opening ) : CbOpen");
mTransitions[2] = new TsmTransition ( 29, "( ClientCheckPsm >> Opening ) => ( ClientCheckPsm >> ChoiceState : CbClosed");
    }
    
    
   
   
   /// <summary>
   /// Entering Opening loads transition 29 at once, and the region resolves it from there.
   /// </summary>
   public override void Initial ( TsmHandler oHandler ){
    oHandler.Action = TsmHandlerAction.TRANSITION; 
    oHandler.Index = 29;
    mTransitions[ 2 ].bVisit = true ;
   }
   /// <summary>
   /// responseId is not read, so every CbClosed is taken without regard to requestId.
   /// </summary>
   public void Port___CbClosed ( int responseId, TsmHandler oHandler ){
    oHandler.Action = TsmHandlerAction.TRANSITION;
    oHandler.Index = 23;
    oHandler.bTaken = true;
    mTransitions[0].bVisit = true;
   }
   public void Port___CbOpened ( int responseId, TsmHandler oHandler ){
    oHandler.Action = TsmHandlerAction.TRANSITION;
    oHandler.Index = 24;
    oHandler.bTaken = true;
    mTransitions[1].bVisit = true;
   }

   public void Tra_0012_0029 ( TsmHandler oHandler ){ 
    AtEntry ( oHandler );
    Initial ( oHandler );
    }
   
   
   public override void AtEntry ( TsmHandler oHandler ){
    bVisit = true ;
   }
  
   
   public override TsmProspect GetProspect ( int PortId, int Command ){
    switch ( PortId ){
     case 10 :
     switch ( Command ){
      case 2 :
      return TsmProspect.OK;
case 1 :
      return TsmProspect.OK;
     }
    break ;
    }
    return TsmProspect.NOK;
   }
  
   /// <summary>
   /// Commands on port 10 are mapped here, 1 to CbOpened and 2 to CbClosed. Anything else is NOK.
   /// </summary>
   public override void ExecuteTrigger ( TsmHandler oHandler ){
    switch ( oHandler.Trigger.PortId ){
     case 10 :
     switch ( oHandler.Trigger.Command ){
      case 2 : TsmTrigger_ICbDoor___CbClosed pCbClosed = (TsmTrigger_ICbDoor___CbClosed) oHandler.Trigger;
    Port___CbClosed( pCbClosed.responseId, oHandler );
    break;
case 1 : TsmTrigger_ICbDoor___CbOpened pCbOpened = (TsmTrigger_ICbDoor___CbOpened) oHandler.Trigger;
    Port___CbOpened( pCbOpened.responseId, oHandler );
    break;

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

     case 29 :
     Tra_0012_0029( oHandler );
 break;

     default : throw new TsmException ( "Unknown Index " + oHandler.Index );
    }
    return bLeft;
   }
  }
}
