/// <summary>
/// Callback of a message box button.
/// </summary>
public delegate void OnClickHandler();
