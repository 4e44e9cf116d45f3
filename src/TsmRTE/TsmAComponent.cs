/*
 * Active component that owns a TsmThread and maps lifecycle phases onto it. Initialise prepares
 * the thread under the component's name, prepare runs it, and halt and cease stop it. Connecting
 * hands the thread's internal queue to children instead of the caller's object, and ThreadId tags
 * sequence output with the thread's sequence number.
 */
using System.Threading;

namespace TsmRTE
{
  public class TsmAComponent : TsmComponent
  {
    public TsmAComponent()
    {
      mThread = new TsmThread();
    }
    
    private TsmThread mThread;
    
    public TsmThread Thread
    {
      get { return mThread; }
      set { mThread = value; }
    }
    
    public override bool IsActive()
    {
      return true;
    }

    public override string ThreadId()
    {
      return ","+mThread.mSequence;
    }

    public override void TsmInitialise( object oObject )
    {
      mThread.Prepare(TsmName);
    }

    public override void TsmConnectAll( object oObject )
    {
      base.TsmConnectAll(Thread.IntQueue);
    }

    public override void TsmPrepare( object oObject )
    {
      mThread.Run();
    }
    
    public override void TsmHalt( object oObject )
    {
      mThread.Halt();
    }
    
    public override void TsmCease( object oObject )
    {
      mThread.Cease();
    }
  }
}
