/*
 * The Closed leaf of ServerCheckPsm. It is entered by 42 from the initial pseudo-state or by 46
 * from Closing. On Open (port 34, command 3) it requests transition 43 to Opening. It has no
 * natives, so entry only marks it visited and leaving needs no exit call.
 */
using System;
using TsmRTE;

namespace Door {
 public class  Lea_0036_0038 : TsmLeaf {
 
 
    public Lea_0036_0038 ( TsmBase oParent ){
     TsmName = "Closed" ; TsmParent = oParent;
    
     mNrTransitions = 1; mTransitions = new TsmTransition[ mNrTransitions ];
    
     mTransitions[0] = new TsmTransition ( 43, "( ServerCheckPsm >> Closed ) => ( ServerCheckPsm >> Opening ) : Open");
    }
    
   public void Tra_0036_0042 ( TsmHandler oHandler ){ 
    AtEntry ( oHandler );
    Initial ( oHandler );
    }
   public override void Initial ( TsmHandler oHandler ){
    oHandler.Action = TsmHandlerAction.OK; 
   }
    public void Tra_0036_0046 ( TsmHandler oHandler ){ 
    AtEntry ( oHandler );
    Initial ( oHandler );
    }
   /// <summary>
   /// Requests transition 43, which the Opening leaf enters on through Tra_0036_0043.
   /// </summary>
   public void Port___Open ( int requestId, TsmHandler oHandler ){
    oHandler.Action = TsmHandlerAction.TRANSITION;
    oHandler.Index = 43;
    oHandler.bTaken = true;
    mTransitions[0].bVisit = true;
   }
   
   public override void AtEntry ( TsmHandler oHandler ){
    bVisit = true ;
   }
  
   
   public override TsmProspect GetProspect ( int PortId, int Command ){
    switch ( PortId ){
     case 34 :
     switch ( Command ){
      case 3 :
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
      // Any other command or port leaves the handler at NOK.
      case 3 : TsmTrigger_IDoor___Open pOpen = (TsmTrigger_IDoor___Open) oHandler.Trigger;
    Port___Open( pOpen.requestId, oHandler );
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

     case 42 :
     Tra_0036_0042( oHandler );
 break;
case 46 :
     Tra_0036_0046( oHandler );
 break;
case 43 :
     // No AtExit override exists here, so leaving on 43 only returns true.
     bLeft = true;
 break;

     default : throw new TsmException ( "Unknown Index " + oHandler.Index );
    }
    return bLeft;
   }
  }
}
