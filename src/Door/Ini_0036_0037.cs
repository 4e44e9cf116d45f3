/*
 * An initial pseudo-state with one transition, index 42, that leads to Closed.
 */
using System;
using TsmRTE;

namespace Door {
 public class  Ini_0036_0037 : TsmPseudo {
 
 
  public Ini_0036_0037 ( TsmBase oParent ){
   TsmName = "InitialState" ; TsmParent = oParent;

    mNrTransitions = 1;
    mTransitions = new TsmTransition[ mNrTransitions ];

    mTransitions[0] = new TsmTransition ( 42, "( ServerCheckPsm >> InitialState ) => ( ServerCheckPsm >> Closed )");
  }
  
  /// <summary>
  /// Requests transition 42 rather than settling here. The Closed leaf enters on that same index
  /// through Tra_0036_0042.
  /// </summary>
  public override void Initial ( TsmHandler oHandler ){
   oHandler.Action = TsmHandlerAction.TRANSITION; 
   oHandler.Index = 42;
   mTransitions[ 0 ].bVisit = true ;

  }
  
  public override void AtEntry ( TsmHandler oHandler ){
   bVisit = true ;
  }
  
  
  
  public override Boolean ExecuteTransition ( TsmHandler oHandler ){
   Boolean bLeft = false;
   switch ( oHandler.Index ){

    // Index 42 is reported as leaving, and any other index throws.
    case 42 : bLeft = true ; break;
    default : throw new TsmException ( "Unknown Index " + oHandler.Index );
   }
   return bLeft;
  }
 }
}
