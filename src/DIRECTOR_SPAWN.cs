/// <summary>
/// Six ordered phase values with implicit underlying integers zero through five.
/// </summary>
public enum DIRECTOR_SPAWN
{
  PHASE1,
  PHASE2,
  PHASE3,
  PHASE4,
  PHASE5,
  PHASE6,
}
