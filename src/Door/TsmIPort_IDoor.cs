/*
 * Request side of the door interface. Open and Close wrap requestId in a trigger, record the call,
 * and stamp the port id and foreign flag. They then hand the trigger to Messager, which must be
 * set before any call.
 */
using TsmRTE;

namespace Door
{
public class TsmIPort_IDoor : TsmInterfacePort,IDoor
{
  public TsmIPort_IDoor( TsmBase oParent )
  {
    TsmName = "IDoor";
    TsmParent = oParent;
  }
  
  public virtual void Open( int requestId )
  {
  
    TsmTrigger_IDoor___Open oTrigger = new TsmTrigger_IDoor___Open(requestId);
    TsmRecorder.AddCall("Open",Source,Messager);
    
    oTrigger.PortId = PortId;
    oTrigger.IsForeign = Source == null;
    
    Messager.Handle(oTrigger);
  }
  
  public virtual void Close( int requestId )
  {
  
    TsmTrigger_IDoor___Close oTrigger = new TsmTrigger_IDoor___Close(requestId);
    TsmRecorder.AddCall("Close",Source,Messager);
    
    oTrigger.PortId = PortId;
    oTrigger.IsForeign = Source == null;
    
    Messager.Handle(oTrigger);
  }
}
}
