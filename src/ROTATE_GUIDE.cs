/// <summary>
/// Three guide states; NONE is zero, so it is the enum's default value.
/// </summary>
public enum ROTATE_GUIDE
{
  NONE,
  ROTATE,
  WATCH_VIDEO,
}
