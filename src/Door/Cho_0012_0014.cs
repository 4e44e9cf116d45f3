/*
 * Choice point entered from Opening on a CbOpened callback through index 27. Tra_0012_0027 marks
 * it visited and calls Initial at once. Initial asks the owner's Guard_1002 about the trigger's
 * responseId and picks transition 28 to Opened or 29 back to Opening. ExecuteTransition returns
 * true only for those two outgoing indices.
 */
using System;
using TsmRTE;

namespace Door
{
public class Cho_0012_0014 : TsmPseudo
{
  public Cho_0012_0014( TsmBase oParent )
  {
    TsmName = "ChoiceState";
    TsmParent = oParent;
    
    mNrTransitions = 2;
    mTransitions = new TsmTransition[mNrTransitions];
    mTransitions[0] = new TsmTransition(28,"( ClientCheckPsm >> ChoiceState ) => ( ClientCheckPsm >> Opened )");
    mTransitions[1] = new TsmTransition(29,"( ClientCheckPsm >> ChoiceState ) => ( ClientCheckPsm >> Opening )");
  }
  
  public override void Initial( TsmHandler oHandler )
  {
    // The cast requires the handler's trigger to be a CbOpened trigger; any other type throws
    // InvalidCastException.
    TsmTrigger_ICbDoor___CbOpened oTrigger = (TsmTrigger_ICbDoor___CbOpened) oHandler.Trigger;
    int responseId = oTrigger.responseId;

    if( ((Cla_0005_0009)oHandler.Owner).Guard_1002(responseId) )
    {
      oHandler.Action = TsmHandlerAction.TRANSITION;
      oHandler.Index = 28;
      
      // Exactly one of the two branches runs, so each pass marks exactly one outgoing transition
      // as visited.
      mTransitions[0].bVisit = true;
    }
    else
    {
      oHandler.Action = TsmHandlerAction.TRANSITION;
      oHandler.Index = 29;
      
      mTransitions[1].bVisit = true;
    }
  }
  

  public void Tra_0012_0027( TsmHandler oHandler )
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
    case 28: bRc = true;
             break;
    case 29: bRc = true;
             break;
    case 27: Tra_0012_0027(oHandler);
             break;
    default: throw new TsmException("Unknown Index "+oHandler.Index);
  }
  
  return bRc;
}

}
}
