/*
 * The Opening leaf of ServerCheckPsm, entered by 43 from Closed or by 48 from Closing. Entry marks
 * it visited and passes its natives to the supervisor. Command 44 on port -1 moves it to Opened
 * and records a CbOpened line, while Close (port 34, command 4) requests 47 to Closing. Both ways
 * out run AtExit before the leaf reports itself as left.
 */
using System;
using TsmRTE;

namespace Door {
 public class  Lea_0036_0039 : TsmLeaf {

  /// <summary>
  /// Passed to NativeEntry on entry and to NativeExit when the leaf is left by 44 or 47.
  /// </summary>
  private int[] aNatives = new int[]{44} ;

    public Lea_0036_0039 ( TsmBase oParent ){
     TsmName = "Opening" ; TsmParent = oParent;
    
     // Slot 1 holds transition 47, the one that Port___Close marks visited.
     mNrTransitions = 2; mTransitions = new TsmTransition[ mNrTransitions ];
    
     mTransitions[0] = new TsmTransition ( 44, "( ServerCheckPsm >> Opening ) => ( ServerCheckPsm >> Opened )");
mTransitions[1] = new TsmTransition ( 47, "( ServerCheckPsm >> Opening ) => ( ServerCheckPsm >> Closing ) : Close");
    }
    
   public override void Initial ( TsmHandler oHandler ){
    oHandler.Action = TsmHandlerAction.OK; 
   }
    public void Tra_0036_0043 ( TsmHandler oHandler ){ 
    AtEntry ( oHandler );
    Initial ( oHandler );
    }
    public void Tra_0036_0048 ( TsmHandler oHandler ){ 
    AtEntry ( oHandler );
    Initial ( oHandler );
    }
   public void Port___Close ( int requestId, TsmHandler oHandler ){
    oHandler.Action = TsmHandlerAction.TRANSITION;
    oHandler.Index = 47;
    oHandler.bTaken = true;
    mTransitions[1].bVisit = true;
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
     case -1 :
     switch ( Command ){
      case 44 :
      return TsmProspect.OK;
     }
    break ;
    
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
     case -1 :
     switch ( oHandler.Trigger.Command ){
      // Command 44 on port -1 matches transition 44, whose label has no trigger. The description
      // string is recorded before the handler is set.
      case 44 : TsmRecorder.AddNative ( "( ServerCheckPsm >> Opening ) => ( ServerCheckPsm >> Opened ) # CbOpened(responseId);" ); oHandler.Action = TsmHandlerAction.TRANSITION; oHandler.Index = 44; oHandler.bTaken = true; mTransitions[ 0 ].bVisit = true ;

    break;
default : oHandler.Action = TsmHandlerAction.NOK;
        break ;
     }
    break ;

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

     // Leaving by either 44 or 47 runs AtExit first.
     case 44 :
     AtExit ( oHandler ); bLeft = true; 
    break;
case 43 :
     Tra_0036_0043( oHandler );
 break;
case 48 :
     Tra_0036_0048( oHandler );
 break;
case 47 :
     AtExit ( oHandler ); bLeft = true; 
    break;

     // Unknown indices throw TsmException rather than being ignored.
     default : throw new TsmException ( "Unknown Index " + oHandler.Index );
    }
    return bLeft;
   }
}
}
