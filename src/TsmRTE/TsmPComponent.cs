namespace TsmRTE
{
  /// <summary>
  /// Component with no behaviour beyond the base lifecycle.
  /// </summary>
  public class TsmPComponent : TsmComponent
  {
    // Nothing to do
  }
}
