/// <summary>
/// Three merge outcomes with implicit values zero to two, in declaration order.
/// </summary>
public enum MERGE_STATUS
{
  POSIBLE,
  POSIBLE_WITH_ROTATE,
  NO_MORE_MOVE,
}
