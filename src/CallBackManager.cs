/// <summary>
/// A single delegate type that takes no arguments and returns void, so its handlers receive no
/// data.
/// </summary>
public delegate void SliceAppearDoneEffect();
