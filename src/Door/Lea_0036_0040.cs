/*
 * The Opened leaf of ServerCheckPsm. It is entered by 44 from Opening and left by 45 to Closing on
 * Close (port 34, command 4). It has no natives and no exit action, so entry only marks it
 * visited.
 */
using System;
using TsmRTE;

namespace Door {
 public class  Lea_0036_0040 : TsmLeaf {
 
 
    public Lea_0036_0040 ( TsmBase oParent ){
     TsmName = "Opened" ; TsmParent = oParent;
    
     mNrTransitions = 1; mTransitions = new TsmTransition[ mNrTransitions ];
    
     mTransitions[0] = new TsmTransition ( 45, "( ServerCheckPsm >> Opened ) => ( ServerCheckPsm >> Closing ) : Close");
    }
    
   public override void Initial ( TsmHandler oHandler ){
    oHandler.Action = TsmHandlerAction.OK; 
   }
    public void Tra_0036_0044 ( TsmHandler oHandler ){ 
    AtEntry ( oHandler );
    Initial ( oHandler );
    }
   /// <summary>
   /// Requests 45 from slot 0, which Closing enters on through Tra_0036_0045.
   /// </summary>
   public void Port___Close ( int requestId, TsmHandler oHandler ){
    oHandler.Action = TsmHandlerAction.TRANSITION;
    oHandler.Index = 45;
    oHandler.bTaken = true;
    mTransitions[0].bVisit = true;
   }
   
   public override void AtEntry ( TsmHandler oHandler ){
    bVisit = true ;
   }
  
   
   /// <summary>
   /// Only Close is a prospect here, so Open (port 34, command 3) gets NOK.
   /// </summary>
   public override TsmProspect GetProspect ( int PortId, int Command ){
    switch ( PortId ){
     case 34 :
     switch ( Command ){
      case 4 :
      return TsmProspect.OK;
     }
    break ;
    }
    return TsmProspect.NOK;
   }
  
   public override void ExecuteTrigger ( TsmHandler oHandler ){
    switch ( oHandler.Trigger.PortId ){
     case 34 :
     switch ( oHandler.Trigger.Command ){
      case 4 : TsmTrigger_IDoor___Close pClose = (TsmTrigger_IDoor___Close) oHandler.Trigger;
    Port___Close( pClose.requestId, oHandler );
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

     case 44 :
     Tra_0036_0044( oHandler );
 break;
case 45 :
     // Leaving on 45 only returns true, as the leaf defines no exit action.
     bLeft = true;
 break;

     default : throw new TsmException ( "Unknown Index " + oHandler.Index );
    }
    return bLeft;
   }
  }
}
