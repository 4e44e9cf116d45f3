/*
 * Choice point entered through index 30. Tra_0012_0030 marks it visited and calls Initial at once.
 * Initial asks the owner's Guard_1003 about the CbClosed trigger's responseId and picks transition
 * 31 to Closed or 32 to Closing. ExecuteTransition returns true only for those two outgoing
 * indices.
 */
using System;
using TsmRTE;

namespace Door
{
public class Cho_0012_0015 : TsmPseudo
{
  public Cho_0012_0015( TsmBase oParent )
  {
    TsmName = "ChoiceState";
    TsmParent = oParent;
    
    mNrTransitions = 2;
    mTransitions = new TsmTransition[mNrTransitions];
    mTransitions[0] = new TsmTransition(31,"( ClientCheckPsm >> ChoiceState ) => ( ClientCheckPsm >> Closed )");
    mTransitions[1] = new TsmTransition(32,"( ClientCheckPsm >> ChoiceState ) => ( ClientCheckPsm >> Closing )");
  }
  
  public override void Initial( TsmHandler oHandler )
  {
    // The cast requires the handler's trigger to be a CbClosed trigger; any other type throws
    // InvalidCastException.
    TsmTrigger_ICbDoor___CbClosed oTrigger = (TsmTrigger_ICbDoor___CbClosed) oHandler.Trigger;
    int responseId = oTrigger.responseId;

    if( ((Cla_0005_0009)oHandler.Owner).Guard_1003(responseId) )
    {
      oHandler.Action = TsmHandlerAction.TRANSITION;
      oHandler.Index = 31;
      
      // Exactly one of the two branches runs, so each pass marks exactly one outgoing transition
      // as visited.
      mTransitions[0].bVisit = true;
    }
    else
    {
      oHandler.Action = TsmHandlerAction.TRANSITION;
      oHandler.Index = 32;
      
      mTransitions[1].bVisit = true;
    }
  }
  

  public void Tra_0012_0030( TsmHandler oHandler )
  {
  
    
    AtEntry(oHandler);
    Initial(oHandler);
    
    
  }
  public override void AtEntry( TsmHandler oHandler )
  {
    bVisit = true;
  }

  public override bool ExecuteTransition( TsmHandler oHandler )
{
  bool bRc = false;
  
  switch( oHandler.Index )
  {
    case 31: bRc = true;
             break;
    case 32: bRc = true;
             break;
    case 30: Tra_0012_0030(oHandler);
             break;
    default: throw new TsmException("Unknown Index "+oHandler.Index);
  }
  
  return bRc;
}

}
}
