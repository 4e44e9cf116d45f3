/*
 * Leaf state Closed, entered by index 20 from the initial state or 31 from a choice point; each
 * entry runs AtEntry and then Initial, which reports OK. On port -1 it accepts only command 21, an
 * Open request. That command records the native call and selects transition 21, after which
 * ExecuteTransition runs AtExit and returns true, while entering indices return false.
 */
using System;
using TsmRTE;

namespace Door
{
public class Lea_0012_0016 : TsmLeaf
{
  public Lea_0012_0016( TsmBase oParent )
  {
    TsmName = "Closed";
    TsmParent = oParent;
    
    mNrTransitions = 1;
    mTransitions = new TsmTransition[mNrTransitions];
    mTransitions[0] = new TsmTransition(21,"( ClientCheckPsm >> Closed ) => ( ClientCheckPsm >> Opening )");
  }
  
  /// <summary>
  /// Ids handed to the supervisor on both entry to and exit from this state.
  /// </summary>
  private int[] aNatives = { -21 };
  

public void Tra_0012_0020( TsmHandler oHandler )
{


  AtEntry(oHandler);
  Initial(oHandler);

  
}

public void Tra_0012_0031( TsmHandler oHandler )
{


  AtEntry(oHandler);
  Initial(oHandler);

  
}

public override void Initial( TsmHandler oHandler )
{
  oHandler.Action = TsmHandlerAction.OK;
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
  /// Tells whether this state can take a given port and command; only command 21 on port -1 gives
  /// OK, and everything else gives NOK.
  /// </summary>
  public override TsmProspect GetProspect( int PortId, int Command )
{
  switch( PortId )
  {
    case -1: switch( Command )
             {
               case 21: return TsmProspect.OK;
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
             
               case 21: // Open(IDoor)
                        TsmRecorder.AddNative("( ClientCheckPsm >> Closed ) => ( ClientCheckPsm >> Opening ) # Open(++requestId);");
                        oHandler.Action = TsmHandlerAction.TRANSITION;
                        oHandler.Index = 21;
                        oHandler.bTaken = true;

                        mTransitions[0].bVisit = true;
            
                        break;
                        
               default: oHandler.Action = TsmHandlerAction.NOK;
                        break;
             }
             break;
    // Port -2 lists no commands, so every trigger on it sets NOK.
    case -2: switch( oHandler.Trigger.Command )
             {
             

               default: oHandler.Action = TsmHandlerAction.NOK;
                        break;
             }
             break;
    default: oHandler.Action = TsmHandlerAction.NOK;
             break;
  }
}

  /// <summary>
  /// True means the transition leaves this state; entering indices run the entry path and return
  /// false.
  /// </summary>
  public override bool ExecuteTransition( TsmHandler oHandler )
{
  bool bRc = false;
  
  switch( oHandler.Index )
  {
    case 20: Tra_0012_0020(oHandler);
             break;
    case 31: Tra_0012_0031(oHandler);
             break;

    case 21: AtExit(oHandler);       
             bRc = true;
             break;
    default: throw new TsmException("Unknown Index "+oHandler.Index);
  }
  
  return bRc;
}
}
}
