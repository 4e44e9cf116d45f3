/*
 * Holds a port id, which defaults to -1, the Messager port that delivers triggers, and the Source
 * class, whose absence marks triggers foreign. SetProxyUser forwards through Messager to its
 * target.
 */
namespace TsmRTE
{
  public class TsmInterfacePort : TsmBase
  {
    private int mPortId = -1;
    private TsmPort mMessager = null;
    private TsmClass mSource = null;

    public int PortId
    {
      get { return mPortId; }
      set { mPortId = value; }
    }

    public TsmPort Messager
    {
      get { return mMessager; }
      set { mMessager = value; }
    }

    public TsmClass Source
    {
      get { return mSource; }
      set { mSource = value; }
    }

    public void SetProxyUser( TsmProxyUser oProxyUser )
    {
      mMessager.SetProxyUser(oProxyUser);
    }
  }
}
