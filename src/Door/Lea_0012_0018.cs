/*
 * Leaf state Opened, entered only by index 28, which the choice point selects when its CbOpened
 * guard holds; entry runs AtEntry and then Initial. It accepts just command 22 on port -1, a Close
 * request, which records the native call, marks the transition visited and selects index 22.
 * ExecuteTransition then runs AtExit and returns true. Callbacks on port 10 get NOK in this state.
 */
using System;
using TsmRTE;

namespace Door
{
public class Lea_0012_0018 : TsmLeaf
{
  public Lea_0012_0018( TsmBase oParent )
  {
    TsmName = "Opened";
    TsmParent = oParent;
    
    mNrTransitions = 1;
    mTransitions = new TsmTransition[mNrTransitions];
    mTransitions[0] = new TsmTransition(22,"( ClientCheckPsm >> Opened ) => ( ClientCheckPsm >> Closing )");
  }
  
  /// <summary>
  /// The same array goes to both NativeEntry and NativeExit, so this state's entry and exit reports
  /// use the same ids.
  /// </summary>
  private int[] aNatives = { -22 };
  

public void Tra_0012_0028( TsmHandler oHandler )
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
  /// Only port -1 with command 22 gives OK; CbOpened and CbClosed on port 10 give NOK here.
  /// </summary>
  public override TsmProspect GetProspect( int PortId, int Command )
{
  switch( PortId )
  {
    
    case -1: switch( Command )
             {
               case 22: return TsmProspect.OK;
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
             
               case 22: // Close(IDoor)
                        TsmRecorder.AddNative("( ClientCheckPsm >> Opened ) => ( ClientCheckPsm >> Closing ) # Close(++requestId);");
                        oHandler.Action = TsmHandlerAction.TRANSITION;
                        oHandler.Index = 22;
                        oHandler.bTaken = true;

                        mTransitions[0].bVisit = true;
            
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
  /// Index 28 enters the state and returns false; index 22 leaves it and returns true.
  /// </summary>
  public override bool ExecuteTransition( TsmHandler oHandler )
{
  bool bRc = false;
  
  switch( oHandler.Index )
  {
    case 28: Tra_0012_0028(oHandler);
             break;
    case 22: AtExit(oHandler);       
             bRc = true;
             break;
    default: throw new TsmException("Unknown Index "+oHandler.Index);
  }
  
  return bRc;
}
}
}
