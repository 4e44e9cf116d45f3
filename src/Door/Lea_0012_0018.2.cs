using System;
using TsmRTE;

namespace Door {
 /// <summary>
 /// Client state Opened. Its one listed transition is 25, which CbClosed loads.
 /// </summary>
 public class  Lea_0012_0018 : TsmLeaf {
 
 
    public Lea_0012_0018 ( TsmBase oParent ){
     TsmName = "Opened" ; TsmParent = oParent;
    
     mNrTransitions = 1; mTransitions = new TsmTransition[ mNrTransitions ];
    
     mTransitions[0] = new TsmTransition ( 25, "( ClientCheckPsm >> Opened ) => ( ClientCheckPsm >> Closing ) : CbClose");
    }
    
    
   
   
   /// <summary>
   /// Initial loads index 28, not 25, so the region runs Tra_0012_0028 to ChoiceState on entry.
   /// </summary>
   public override void Initial ( TsmHandler oHandler ){
    oHandler.Action = TsmHandlerAction.TRANSITION; 
    oHandler.Index = 28;
    mTransitions[ 0 ].bVisit = true ;
   }
   /// <summary>
   /// responseId is not read, so any CbClosed triggers transition 25.
   /// </summary>
   public void Port___CbClosed ( int responseId, TsmHandler oHandler ){
    oHandler.Action = TsmHandlerAction.TRANSITION;
    oHandler.Index = 25;
    oHandler.bTaken = true;
    mTransitions[0].bVisit = true;
   }

   public void Tra_0012_0028 ( TsmHandler oHandler ){ 
    AtEntry ( oHandler );
    Initial ( oHandler );
    }
   
   
   public override void AtEntry ( TsmHandler oHandler ){
    bVisit = true ;
   }
  
   
   /// <summary>
   /// Only CbClosed, command 2 on port 10, is accepted in this state.
   /// </summary>
   public override TsmProspect GetProspect ( int PortId, int Command ){
    switch ( PortId ){
     case 10 :
     switch ( Command ){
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
      case 2 : TsmTrigger_ICbDoor___CbClosed pCbClosed = (TsmTrigger_ICbDoor___CbClosed) oHandler.Trigger;
    Port___CbClosed( pCbClosed.responseId, oHandler );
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

     // Index 28 re-enters Opened through the transition of the same name, calling AtEntry and then
     // Initial.
     case 28 :
     Tra_0012_0028( oHandler );
 break;

     default : throw new TsmException ( "Unknown Index " + oHandler.Index );
    }
    return bLeft;
   }
  }
}
