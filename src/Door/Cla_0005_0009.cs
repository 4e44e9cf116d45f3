/*
 * Runs one state machine as a protocol component with a provided callback port and a required door
 * port. The constructor builds the machine, port and messager. TsmInitialise then gives the port
 * id 10, TsmConnect binds the messager to this instance and a queue, and TsmPrepare sends the
 * first ENTER. Triggers pass through ExecuteTrigger to the machine, whose region calls the
 * numbered functions here to send Open or Close.
 */
using System;
using TsmRTE;

namespace Door {
 public class  Cla_0005_0009 : TsmProtocolClass {
 
  private Fsm_0009_0011 oFsm_0009_0011;
  public Cla_0005_0009 ( TsmBase oParent, string sInstanceName ){
   TsmName = sInstanceName;
   TsmParent = oParent;
  
   oFsm_0009_0011 = new Fsm_0009_0011 ( this );
  
   TsmPI__Port = new TsmIPort_ICbDoor ( this );
  
  
   mPCMessager = new TsmPCPort();
  
 
   oFsms = new TsmFsm[1];
   oFsms[0] = oFsm_0009_0011;
  }
  
  public override TsmInterfacePort GetProvidedInterface ( string sPortName ){
   string sMessage;
   switch ( sPortName ){ 
    case "Port" :
    return TsmPI__Port;
   }
   sMessage = "No port '" + sPortName + "' @ ( Xmi > Data > Protocols > DoorCheckProtocol > Client )" ;
   throw new TsmException ( sMessage );
  }
 
  private TsmIPort_IDoor Port;
   
   private TsmIPort_ICbDoor TsmPI__Port;
  public override void SetRequiredInterface ( string sPortName, TsmInterfacePort oProvidedInterface ){
   string sMessage;
   switch ( sPortName ){
    case "Port" :
    // The cast throws InvalidCastException for any other port type. Port stays null until this
    // runs, and Function_1004 to Function_1007 call through it.
    Port = (TsmIPort_IDoor) oProvidedInterface;
    Port.Source = this;
    return;
   }
   sMessage = "No port '" + sPortName + "' @ ( Xmi > Data > Protocols > DoorCheckProtocol > Client )" ;
   throw new TsmException ( sMessage );
  }
  
  
  
 
 public override void ExecuteTrigger ( TsmTrigger oTrigger ){
  SnapCall = oTrigger.Snap ();
  TsmHandler oHandler = new TsmHandler ( this, oTrigger );
  oFsm_0009_0011.ExecuteTriggerFsm ( oHandler );
  SnapCall = "" ; SnapState = null ;
 }
 
/// <summary>
/// Reset to 0 by Function_1001 and raised by one before each send, so the first request after a
/// reset carries 1.
/// </summary>
private int requestId = 0;
        public void Function_1001 ( TsmHandler oHandler )
{
              requestId = 0;
}

/// <summary>
/// True only for a reply to the latest request. After Open(1) and then Close(2), a reply with 1
/// fails and a reply with 2 passes.
/// </summary>
public bool Guard_1002 ( int responseId )
{
           return responseId == requestId;
}

public bool Guard_1003 ( int responseId )
{
           return responseId == requestId;
}


public void Function_1004 ( TsmHandler oHandler )
{
              // The assignment expression yields the new value, so 0 becomes 1 and 1 is sent.
              Port.Open(requestId = requestId + 1);
}

public void Function_1005 ( TsmHandler oHandler )
{
              Port.Close(requestId = requestId + 1);
}

public void Function_1006 ( TsmHandler oHandler )
{
              Port.Close(requestId = requestId + 1);
}

public void Function_1007 ( TsmHandler oHandler )
{
              Port.Open(requestId = requestId + 1);
}


        
  public override void TsmInitialise ( Object oObject ){
TsmPI__Port.PortId = 10;
   TsmPI__Port.Messager = mPCMessager;
  }
  
 
 
 
 
  private  TsmPCPort mPCMessager ;
  public override void TsmConnect ( object oObject ){
   mPCMessager.Target = this;
   mPCMessager.IntQueue = (TsmIntQueue) oObject;
  }
  public override void TsmPrepare ( Object oObject ){
   TsmHandler oHandler = new TsmHandler ( this );
   oHandler.Action = TsmHandlerAction.ENTER;
    oFsm_0009_0011.ExecuteHandler( oHandler );
  }
 }

}
