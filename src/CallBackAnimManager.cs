/// <summary>
/// Five delegate types that take no arguments and return nothing, so any matching method or lambda
/// can be assigned to them.
/// </summary>
public delegate void ScoreTextChangeDoneCallBack();

public delegate void FillCompleteCallBack();

public delegate void ExecuteCallBack();

public delegate void FadeCallBackFucntion();

public delegate void MoveCallBackFucntion();
