/*
 * Package node named "Repository" in the model tree; it sets only its name and parent.
 */
using TsmRTE;

namespace Door
{
public class Pac_0001_0002 : TsmPackage
{
  public Pac_0001_0002( TsmBase oParent )
  {
    TsmName = "Repository";
    TsmParent = oParent;
  }

}
}
