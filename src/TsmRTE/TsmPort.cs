/*
 * Trigger delivery strategies used behind a Messager. The base port drops triggers, and TsmPSPort
 * calls the target's ExecuteTrigger directly. TsmPCPort wraps the trigger with its target in an
 * envelope and puts it on an internal queue. TsmASPort and TsmACPort hand envelopes to a thread's
 * SyncCall or ASyncCall. ToSeq gives a tag for sequence output and includes the queue's SeqId for
 * the queued kinds.
 */
namespace TsmRTE
{
  public class TsmPort : TsmBase
  {
    private TsmClass mTarget;

    public TsmClass Target
    {
      get { return mTarget; }
      set { mTarget = value; }
    }

    public void SetProxyUser( TsmProxyUser oProxyUser )
    {
      // Target must be set first, or this throws NullReferenceException.
      mTarget.SetProxyUser(oProxyUser);
    }

    public virtual void Handle( TsmTrigger oTrigger )
    {
    }

    public virtual string ToSeq()
    {
      return "";
    }
  }

  public class TsmPSPort : TsmPort
  {
    public override void Handle( TsmTrigger oTrigger )
    {
      Target.ExecuteTrigger(oTrigger);
    }

    public override string ToSeq()
    {
      return "C";
    }
  }

  public class TsmPCPort : TsmPort
  {
    /// <summary>
    /// Must be set through IntQueue before Handle or ToSeq is called.
    /// </summary>
    private TsmIntQueue mIntQueue;
    
    public TsmIntQueue IntQueue
    {
      set { mIntQueue = value; }
    }

    public override void Handle( TsmTrigger oTrigger )
    {
      TsmEnvelope _envelope = new TsmEnvelope(oTrigger,Target);
      mIntQueue.Put(_envelope);
    }

    public override string ToSeq()
    {
      return "I,"+mIntQueue.SeqId;
    }
  }

  public class TsmActivePort : TsmPort
  {
    protected TsmThread mThread;

    public TsmThread Thread
    {
      set { mThread = value; }
    }
  }

  public class TsmASPort : TsmActivePort
  {
    public override void Handle( TsmTrigger oTrigger )
    {
      TsmEnvelope _envelope = new TsmEnvelope(oTrigger,Target);
      mThread.SyncCall(_envelope);
    }

    public override string ToSeq()
    {
      return "R,"+mThread.ExtQueue.SeqId;
    }
  }
  
  public class TsmACPort : TsmActivePort
  {
    public override void Handle( TsmTrigger oTrigger )
    {
      TsmEnvelope _envelope = new TsmEnvelope(oTrigger,Target);
      mThread.ASyncCall(_envelope);
    }

    public override string ToSeq()
    {
      return "E,"+mThread.ExtQueue.SeqId;
    }
  }
}
