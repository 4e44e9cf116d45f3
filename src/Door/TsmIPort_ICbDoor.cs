/*
 * Callback side of the door interface. Each call wraps responseId in a trigger, records the call
 * and stamps the port id. It marks the trigger foreign when no Source class is set, then passes it
 * to Messager, whose port type decides between direct, queued or threaded delivery.
 */
using TsmRTE;

namespace Door
{
public class TsmIPort_ICbDoor : TsmInterfacePort,ICbDoor
{
  public TsmIPort_ICbDoor( TsmBase oParent )
  {
    TsmName = "ICbDoor";
    TsmParent = oParent;
  }
  
  public virtual void CbOpened( int responseId )
  {
  
    TsmTrigger_ICbDoor___CbOpened oTrigger = new TsmTrigger_ICbDoor___CbOpened(responseId);
    TsmRecorder.AddCall("CbOpened",Source,Messager);
    
    oTrigger.PortId = PortId;
    oTrigger.IsForeign = Source == null;
    
    Messager.Handle(oTrigger);
  }
  
  public virtual void CbClosed( int responseId )
  {
  
    TsmTrigger_ICbDoor___CbClosed oTrigger = new TsmTrigger_ICbDoor___CbClosed(responseId);
    TsmRecorder.AddCall("CbClosed",Source,Messager);
    
    oTrigger.PortId = PortId;
    oTrigger.IsForeign = Source == null;
    
    Messager.Handle(oTrigger);
  }
}
}
