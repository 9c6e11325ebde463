/// <summary>
/// Progress of UResourceManager.StartLoad, 0 to 1.
/// </summary>
public delegate void OnResourceLoadingEventHandle(float progress);

public delegate void OnResourceLoadOverEventHandle();
