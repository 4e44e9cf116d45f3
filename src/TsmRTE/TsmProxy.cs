/*
 * Keeps one proxy user and reports success or failure to it; SetProxyUser must be called first.
 */
namespace TsmRTE
{
  public class TsmProxy : TsmClass
  {
    private TsmProxyUser mUser;

    public override void SetProxyUser( TsmProxyUser oProxyUser )
    {
      mUser = oProxyUser;
    }

    public void SetProxyOk()
    {
      mUser.CbSetProxyOk();
    }

    public void SetProxyNok()
    {
      mUser.CbSetProxyNok();
    }
  }
}
