/*
 * Stores the last proxy result; it starts false, so IsProxyNok is true until CbSetProxyOk is
 * called.
 */
namespace TsmRTE
{
  public class TsmProxyUser : TsmClass
  {
    private bool mProxyOk;

    public bool IsProxyOk()
    {
      return mProxyOk;
    }
    
    public bool IsProxyNok()
    {
      return !mProxyOk;
    }

    public void CbSetProxyOk()
    {
      mProxyOk = true;
    }

    public void CbSetProxyNok()
    {
      mProxyOk = false;
    }
  }
}
