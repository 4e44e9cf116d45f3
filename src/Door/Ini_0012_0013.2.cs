using System;
using TsmRTE;

namespace Door {
 /// <summary>
 /// Initial pseudo state of the client. Its only exit, transition 20, goes to Closing.
 /// </summary>
 public class  Ini_0012_0013 : TsmPseudo {
 
 
  public Ini_0012_0013 ( TsmBase oParent ){
   TsmName = "InitialState" ; TsmParent = oParent;

    mNrTransitions = 1;
    mTransitions = new TsmTransition[ 1 ];

    mTransitions[0] = new TsmTransition ( 20, "( ClientCheckPsm >> InitialState ) => ( ClientCheckPsm >> Closing )");
  }
 
  
 
  
  
  
  /// <summary>
  /// Initial sets no state. It loads transition 20 into the handler, and the region then runs that
  /// transition.
  /// </summary>
  public override void Initial ( TsmHandler oHandler ){
   oHandler.Action = TsmHandlerAction.TRANSITION; 
   oHandler.Index = 20;
   mTransitions[ 0 ].bVisit = true ;

  }
  
  public override void AtEntry ( TsmHandler oHandler ){
   bVisit = true ;
  }
  
  
  
  public override Boolean ExecuteTransition ( TsmHandler oHandler ){
   Boolean bLeft = false;
   switch ( oHandler.Index ){

    // Transition 20 leaves this pseudo state, so it reports bLeft and the region takes over.
    case 20 : bLeft = true ; break;
    default : throw new TsmException ( "Unknown Index " + oHandler.Index );
   }
   return bLeft;
  }
 }
}
