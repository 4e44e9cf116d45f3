/*
 * The Closing leaf of ServerCheckPsm, entered by 47 from Opening or by 45 from Opened. Entry hands
 * its natives to the supervisor. Command 46 on port -1 takes it to Closed and records a CbClosed
 * line, while Open (port 34, command 3) returns it to Opening by 48. Both exits call AtExit before
 * returning true.
 */
using System;
using TsmRTE;

namespace Door {
 public class  Lea_0036_0041 : TsmLeaf {

  /// <summary>
  /// Passed to NativeEntry on entry and to NativeExit when the leaf is left by 46 or 48.
  /// </summary>
  private int[] aNatives = new int[]{46} ;

    public Lea_0036_0041 ( TsmBase oParent ){
     TsmName = "Closing" ; TsmParent = oParent;
    
     mNrTransitions = 2; mTransitions = new TsmTransition[ mNrTransitions ];
    
     mTransitions[0] = new TsmTransition ( 46, "( ServerCheckPsm >> Closing ) => ( ServerCheckPsm >> Closed )");
mTransitions[1] = new TsmTransition ( 48, "( ServerCheckPsm >> Closing ) => ( ServerCheckPsm >> Opening ) : Open");
    }
    
   public override void Initial ( TsmHandler oHandler ){
    oHandler.Action = TsmHandlerAction.OK; 
   }
   /// <summary>
   /// Chooses slot 1, transition 48, which Opening enters on through Tra_0036_0048.
   /// </summary>
   public void Port___Open ( int requestId, TsmHandler oHandler ){
    oHandler.Action = TsmHandlerAction.TRANSITION;
    oHandler.Index = 48;
    oHandler.bTaken = true;
    mTransitions[1].bVisit = true;
   }
    public void Tra_0036_0047 ( TsmHandler oHandler ){ 
    AtEntry ( oHandler );
    Initial ( oHandler );
    }
    public void Tra_0036_0045 ( TsmHandler oHandler ){ 
    AtEntry ( oHandler );
    Initial ( oHandler );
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
     // Port -1 is accepted only for command 46, the number of this leaf's untriggered transition
     // to Closed.
     case -1 :
     switch ( Command ){
      case 46 :
      return TsmProspect.OK;
     }
    break ;
    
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
     case -1 :
     switch ( oHandler.Trigger.Command ){
      // Records the description, then requests 46 and marks slot 0 visited.
      case 46 : TsmRecorder.AddNative ( "( ServerCheckPsm >> Closing ) => ( ServerCheckPsm >> Closed ) # CbClosed(responseId);" ); oHandler.Action = TsmHandlerAction.TRANSITION; oHandler.Index = 46; oHandler.bTaken = true; mTransitions[ 0 ].bVisit = true ;

    break;
default : oHandler.Action = TsmHandlerAction.NOK;
        break ;
     }
    break ;

    case 34 :
     switch ( oHandler.Trigger.Command ){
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

     case 46 :
     AtExit ( oHandler ); bLeft = true; 
    break;
case 48 :
     AtExit ( oHandler ); bLeft = true; 
    break;
// Here 47 and 45 arrive with this leaf as the target: entry runs, then Initial sets the handler
// back to OK.
case 47 :
     Tra_0036_0047( oHandler );
 break;
case 45 :
     Tra_0036_0045( oHandler );
 break;

     // An index this leaf neither leaves nor enters by throws TsmException.
     default : throw new TsmException ( "Unknown Index " + oHandler.Index );
    }
    return bLeft;
   }
}
}
