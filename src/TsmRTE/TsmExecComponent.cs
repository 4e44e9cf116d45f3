/*
 * Top-level runner. Activate sets up the supervisor and runs initialise, connect, prepare and run
 * over the tree. Execute mentions, verifies, checks visits and summarises. Deactivate halts,
 * ceases, disconnects and terminates, then ends the supervisor.
 */
namespace TsmRTE
{
  public class TsmExecComponent : TsmComponent
  {
    public TsmExecComponent()
    {
    }
    
    public void Activate()
    {
      TsmSupervisor.Initialise();

      TsmIntQueue _intQueue = TsmSupervisor.GetIntQueue();

      TsmInitialiseAll(null);
      // Only the connect phase receives the supervisor's internal queue.
      TsmConnectAll(_intQueue);
      TsmPrepareAll(null);
      TsmRunAll(null);
    }

    public void Execute()
    {
      TsmMentionAll(TsmSupervisor.Classes);
      TsmSupervisor.Verify();
      TsmCheckVisitAll();
      TsmSupervisor.Summary();
    }

    public void Deactivate()
    {
      TsmHaltAll(null);
      TsmCeaseAll(null);
      TsmDisconnectAll(null);
      TsmTerminateAll(null);
      
      TsmSupervisor.Terminate();
    }
  }
}
