/*
 * The Closing leaf of ClientCheckPsm. ExecuteTrigger turns an accepted trigger into a transition
 * request on the handler, and ExecuteTransition later runs that index. As the source it exits and
 * returns true (24, 30), as the target it enters (22, 23, 32), and 25 loops back to itself.
 * GetProspect reports exactly the port and command pairs that ExecuteTrigger acts on.
 */
using System;
using TsmRTE;

namespace Door {
 public class  Lea_0012_0019 : TsmLeaf {

  /// <summary>
  /// Handed to TsmSupervisor on each entry and on each exit by 24 or 30.
  /// </summary>
  private int[] aNatives = new int[]{-24} ;

    public Lea_0012_0019 ( TsmBase oParent ){
     TsmName = "Closing" ; TsmParent = oParent;
    
     mNrTransitions = 3; mTransitions = new TsmTransition[ mNrTransitions ];
    
     mTransitions[0] = new TsmTransition ( 24, "( ClientCheckPsm >> Closing ) => ( ClientCheckPsm >> Opening )");
// Array slots differ from transition numbers: slot 1 holds 25, which is why Port___CbOpened marks
// mTransitions[1].
mTransitions[1] = new TsmTransition ( 25, "( ClientCheckPsm >> Closing ) => ( ClientCheckPsm >> Closing ) : CbOpened");
mTransitions[2] = new TsmTransition ( 30, "( ClientCheckPsm >> Closing ) => ( ClientCheckPsm >> ChoiceState ) : CbClosed");
    }
    
    
   
   

   public void Tra_0012_0032 ( TsmHandler oHandler ){ 
    AtEntry ( oHandler );
    Initial ( oHandler );
    }
   public override void Initial ( TsmHandler oHandler ){
    oHandler.Action = TsmHandlerAction.OK; 
   }
public void Tra_0012_0023 ( TsmHandler oHandler ){ 
    AtEntry ( oHandler );
    Initial ( oHandler );
    }
    public void Tra_0012_0022 ( TsmHandler oHandler ){ 
    AtEntry ( oHandler );
    Initial ( oHandler );
    }
    /// <summary>
    /// Self-transition on CbOpened: neither AtExit nor AtEntry runs, so the natives are not passed
    /// again.
    /// </summary>
    public void Tra_0012_0025 ( TsmHandler oHandler ){ 
    oHandler.bTaken = true; oHandler.Action = TsmHandlerAction.OK;
    }
   /// <summary>
   /// Records the choice for ExecuteTransition: index 25, marked taken, and slot 1 marked visited.
   /// </summary>
   public void Port___CbOpened ( int responseId, TsmHandler oHandler ){
    oHandler.Action = TsmHandlerAction.TRANSITION;
    oHandler.Index = 25;
    oHandler.bTaken = true;
    mTransitions[1].bVisit = true;
   }
   public void Port___CbClosed ( int responseId, TsmHandler oHandler ){
    oHandler.Action = TsmHandlerAction.TRANSITION;
    oHandler.Index = 30;
    oHandler.bTaken = true;
    mTransitions[2].bVisit = true;
   }

   public override void AtEntry ( TsmHandler oHandler ){
    bVisit = true ;
    TsmSupervisor.NativeEntry ( oHandler.Owner, aNatives ); 
   }
   public override void AtExit ( TsmHandler oHandler ){
    TsmSupervisor.NativeExit ( oHandler.Owner, aNatives ); 
   }
  
  
   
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
    
    // On port -1 the command equals the number of a transition in this leaf, and only 24 is
    // accepted.
    case -1 :
     switch ( Command ){
      case 24 :
      return TsmProspect.OK;
     }
    break ;
    
   }
   return TsmProspect.NOK;
  }
  
  
   
   public override void ExecuteTrigger ( TsmHandler oHandler ){
    switch ( oHandler.Trigger.PortId ){
     case -1 :
     switch ( oHandler.Trigger.Command ){
      // Records the description first, then requests 24 with no guard. The Open call itself is
      // sent later by the region's Tra_0012_0024 through Function_1007.
      case 24 : TsmRecorder.AddNative ( "( ClientCheckPsm >> Closing ) => ( ClientCheckPsm >> Opening ) # Open(++requestId);" ); oHandler.Action = TsmHandlerAction.TRANSITION; oHandler.Index = 24; oHandler.bTaken = true; mTransitions[ 0 ].bVisit = true ;

    break;
default : oHandler.Action = TsmHandlerAction.NOK;
        break ;
     }
    break ;

    case 10 :
     switch ( oHandler.Trigger.Command ){
      // The casts expect the CbOpened and CbClosed trigger types for commands 1 and 2 on port 10.
      // Any other type throws InvalidCastException.
      case 1 : TsmTrigger_ICbDoor___CbOpened pCbOpened = (TsmTrigger_ICbDoor___CbOpened) oHandler.Trigger;
    Port___CbOpened( pCbOpened.responseId, oHandler );
    break;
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

     case 32 :
     Tra_0012_0032( oHandler );
 break;
case 23 :
     Tra_0012_0023( oHandler );
 break;
case 22 :
     Tra_0012_0022( oHandler );
 break;
case 24 :
     // As the source of 24 or 30, the leaf runs its exit and returns true to report that it was
     // left.
     AtExit ( oHandler ); bLeft = true; 

    break;
case 25 :
     Tra_0012_0025( oHandler );
 break;
case 30 :
     AtExit ( oHandler ); bLeft = true; 

    break;

     // Any index this leaf neither leaves nor enters by throws TsmException.
     default : throw new TsmException ( "Unknown Index " + oHandler.Index );
    }
    return bLeft;
   }
}
}
