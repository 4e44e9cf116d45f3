/*
 * Trigger for a CbClosed callback; code 2 matches command 2, which Opening handles as CbClosed.
 */
using TsmRTE;

namespace Door
{
public class TsmTrigger_ICbDoor___CbClosed : TsmTrigger
{
  public int responseId;
  
  public TsmTrigger_ICbDoor___CbClosed( int responseId ) : base(2)
  {
    this.responseId = responseId;
  }
}
}
