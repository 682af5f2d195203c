/// <summary>
/// Three delegate types that take no arguments and return nothing, so their handlers get no data
/// from the caller.
/// </summary>
public delegate void OnAdsVideoIgnoreReward();

public delegate void OnAdsVideoReward();

public delegate void OnAdsInterstitial();
