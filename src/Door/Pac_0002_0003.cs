/*
 * Package node named "Door" in the model tree; it sets only its name and parent.
 */
using TsmRTE;

namespace Door
{
public class Pac_0002_0003 : TsmPackage
{
  public Pac_0002_0003( TsmBase oParent )
  {
    TsmName = "Door";
    TsmParent = oParent;
  }

}
}
