/*
 * Leaf state Opening, entered by index 29, 21 or 24 through AtEntry and Initial. On port -1 it
 * takes command 23, a Close request, and leaves through AtExit towards Closing. On port 10 it
 * takes the CbOpened and CbClosed callbacks. CbOpened leaves for the choice point with index 27.
 * CbClosed runs index 26 as an internal self-transition that neither exits nor re-enters, so the
 * natives are not reported again.
 */
using System;
using TsmRTE;

namespace Door
{
public class Lea_0012_0017 : TsmLeaf
{
  public Lea_0012_0017( TsmBase oParent )
  {
    TsmName = "Opening";
    TsmParent = oParent;
    
    mNrTransitions = 3;
    // Array slots follow the order 23, 27, 26, so each bVisit below must use the slot belonging to
    // its index, not the index order.
    mTransitions = new TsmTransition[mNrTransitions];
    mTransitions[0] = new TsmTransition(23,"( ClientCheckPsm >> Opening ) => ( ClientCheckPsm >> Closing )");
    mTransitions[1] = new TsmTransition(27,"( ClientCheckPsm >> Opening ) => ( ClientCheckPsm >> ChoiceState ) : CbOpened");
    mTransitions[2] = new TsmTransition(26,"( ClientCheckPsm >> Opening ) => ( ClientCheckPsm >> Opening ) : CbClosed");
  }
  
  private int[] aNatives = { -23 };
  

public void Tra_0012_0029( TsmHandler oHandler )
{


  AtEntry(oHandler);
  Initial(oHandler);

  
}

  public override void Initial( TsmHandler oHandler )
  {
    oHandler.Action = TsmHandlerAction.OK;
  }

public void Tra_0012_0021( TsmHandler oHandler )
{


  AtEntry(oHandler);
  Initial(oHandler);

  
}

public void Tra_0012_0024( TsmHandler oHandler )
{


  AtEntry(oHandler);
  Initial(oHandler);

  
}

/// <summary>
/// responseId is not used here; the choice point reads it again from the trigger when it evaluates
/// its guard.
/// </summary>
public void Port___CbOpened( int responseId, TsmHandler oHandler )
{
  oHandler.Action = TsmHandlerAction.TRANSITION;
  oHandler.Index = 27;
  oHandler.bTaken = true;
  mTransitions[1].bVisit = true;
}

/// <summary>
/// Handles index 26 without AtExit or AtEntry, so the state stays active and ExecuteTransition
/// returns false for it.
/// </summary>
public void Tra_0012_0026( TsmHandler oHandler )
{

  oHandler.bTaken = true;
  oHandler.Action = TsmHandlerAction.OK;
}

public void Port___CbClosed( int responseId, TsmHandler oHandler )
{
  oHandler.Action = TsmHandlerAction.TRANSITION;
  oHandler.Index = 26;
  oHandler.bTaken = true;
  mTransitions[2].bVisit = true;
}
  public override void AtEntry( TsmHandler oHandler )
  {
    bVisit = true;
    TsmSupervisor.NativeEntry(oHandler.Owner,aNatives);
  }

  public override void AtExit( TsmHandler oHandler )
  {
    TsmSupervisor.NativeExit(oHandler.Owner,aNatives);
  }

  /// <summary>
  /// Port 10 commands 1 and 2 are the codes that CbOpened and CbClosed triggers pass to their base
  /// constructor; command 23 on port -1 is the Close request.
  /// </summary>
  public override TsmProspect GetProspect( int PortId, int Command )
{
  switch( PortId )
  {
    case -1: switch( Command )
             {
               case 23: return TsmProspect.OK;
               default: break;
             }
             break;
    case 10: switch( Command )
             {
               case 1: return TsmProspect.OK;
               case 2: return TsmProspect.OK;
               default: break;
             }
             break;
    default: break;
  }

  return TsmProspect.NOK;
}

  public override void ExecuteTrigger( TsmHandler oHandler )
{
  switch( oHandler.Trigger.PortId )
  {
    case -1: switch( oHandler.Trigger.Command )
             {
             
               case 23: // Close(IDoor)
                        TsmRecorder.AddNative("( ClientCheckPsm >> Opening ) => ( ClientCheckPsm >> Closing ) # Close(++requestId);");
                        oHandler.Action = TsmHandlerAction.TRANSITION;
                        oHandler.Index = 23;
                        oHandler.bTaken = true;

                        mTransitions[0].bVisit = true;
            
                        break;
                        
               default: oHandler.Action = TsmHandlerAction.NOK;
                        break;
             }
             break;
    case 10: switch( oHandler.Trigger.Command )
             {
             
               case 1: // CbOpened(ICbDoor)
                       // The casts rely on commands 1 and 2 on port 10 carrying the matching
                       // trigger type; a mismatch throws InvalidCastException.
                       TsmTrigger_ICbDoor___CbOpened oOpenedTrigger = (TsmTrigger_ICbDoor___CbOpened) oHandler.Trigger;
                       Port___CbOpened(oOpenedTrigger.responseId,oHandler);
                       break;
                         
               case 2: // CbClosed(ICbDoor)
                       TsmTrigger_ICbDoor___CbClosed oClosedTrigger = (TsmTrigger_ICbDoor___CbClosed) oHandler.Trigger;
                       Port___CbClosed(oClosedTrigger.responseId,oHandler);
                       break;
                         
               default: oHandler.Action = TsmHandlerAction.NOK;
                        break;
             }
             break;
    default: oHandler.Action = TsmHandlerAction.NOK;
             break;
  }
}

  /// <summary>
  /// Only 23 and 27 leave the state; each runs AtExit and returns true.
  /// </summary>
  public override bool ExecuteTransition( TsmHandler oHandler )
{
  bool bRc = false;
  
  switch( oHandler.Index )
  {
    case 29: Tra_0012_0029(oHandler);
             break;
    case 21: Tra_0012_0021(oHandler);
             break;
    case 23: AtExit(oHandler);       
             bRc = true;
             break;
    case 24: Tra_0012_0024(oHandler);
             break;
    case 27: AtExit(oHandler);       
             bRc = true;
             break;
    case 26: Tra_0012_0026(oHandler);
             break;
    default: throw new TsmException("Unknown Index "+oHandler.Index);
  }
  
  return bRc;
}
}
}
