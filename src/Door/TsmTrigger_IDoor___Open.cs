/*
 * Trigger for an IDoor Open call that holds its requestId and is built with base code 3.
 */
using TsmRTE;

namespace Door
{
public class TsmTrigger_IDoor___Open : TsmTrigger
{
  public int requestId;
  
  public TsmTrigger_IDoor___Open( int requestId ) : base(3)
  {
    this.requestId = requestId;
  }
}
}
