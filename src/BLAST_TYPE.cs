/// <summary>
/// Three blast kinds with explicit values 0 to 2, so their integer casts stay fixed.
/// </summary>
public enum BLAST_TYPE
{
  COMPLETE = 0,
  SIDE_EFFECT = 1,
  VIDEO = 2,
}
