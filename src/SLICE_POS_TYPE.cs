/// <summary>
/// Three slice position kinds; NEXT is zero, so it is the enum's default.
/// </summary>
public enum SLICE_POS_TYPE
{
  NEXT,
  SPAWNER,
  BASE,
}
