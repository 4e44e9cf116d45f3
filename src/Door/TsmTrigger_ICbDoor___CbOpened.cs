/*
 * Trigger for a CbOpened callback; code 1 matches command 1, which Opening handles as CbOpened.
 */
using TsmRTE;

namespace Door
{
public class TsmTrigger_ICbDoor___CbOpened : TsmTrigger
{
  public int responseId;
  
  public TsmTrigger_ICbDoor___CbOpened( int responseId ) : base(1)
  {
    this.responseId = responseId;
  }
}
}
