/*
 * Trigger for an IDoor Close call that holds its requestId and is built with base code 4.
 */
using TsmRTE;

namespace Door
{
public class TsmTrigger_IDoor___Close : TsmTrigger
{
  public int requestId;
  
  public TsmTrigger_IDoor___Close( int requestId ) : base(4)
  {
    this.requestId = requestId;
  }
}
}
