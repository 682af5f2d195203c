/// <summary>
/// Two delegate types that take no arguments and return nothing, for callbacks that carry no data.
/// </summary>
public delegate void ShowNoMoreMoveCompleteCallBack();

public delegate void NextFrameCallBack();
