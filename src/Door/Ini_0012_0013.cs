/*
 * Initial pseudo-state: Initial selects transition 20 to Closed and marks it visited.
 * ExecuteTransition returns true for that index and throws TsmException for any other.
 */
using System;
using TsmRTE;

namespace Door
{
public class Ini_0012_0013 : TsmPseudo
{
  public Ini_0012_0013( TsmBase oParent )
  {
    TsmName = "InitialState";
    TsmParent = oParent;
    
    mNrTransitions = 1;
    mTransitions = new TsmTransition[mNrTransitions];
    mTransitions[0] = new TsmTransition(20,"( ClientCheckPsm >> InitialState ) => ( ClientCheckPsm >> Closed )");
  }
  
  public override void Initial( TsmHandler oHandler )
  {
    oHandler.Action = TsmHandlerAction.TRANSITION;
    oHandler.Index = 20;

    mTransitions[0].bVisit = true;
  }
  
  public override void AtEntry( TsmHandler oHandler )
  {
    bVisit = true;
  }

  public override bool ExecuteTransition( TsmHandler oHandler )
{
  bool bRc = false;
  
  // Index 20 is the only transition leaving this state, so it is the only one accepted.
  switch( oHandler.Index )
  {
    case 20: bRc = true;
             break;
    default: throw new TsmException("Unknown Index "+oHandler.Index);
  }
  
  return bRc;
}

}
}
