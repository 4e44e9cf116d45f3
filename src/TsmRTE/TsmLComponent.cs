namespace TsmRTE
{
  /// <summary>
  /// Component with no behaviour beyond the base lifecycle.
  /// </summary>
  public class TsmLComponent : TsmComponent
  {
    // Nothing to do
  }
}
