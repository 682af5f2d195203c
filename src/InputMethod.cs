/// <summary>
/// Lists three input kinds; the values carry no data or behaviour.
/// </summary>
public enum InputMethod
{
  KeyboardInput,
  MouseInput,
  TouchInput,
}
