/// <summary>
/// Handler that receives the affected CylelinUser when a login state changes.
/// </summary>
public delegate void UserLoginStateChangedHandler(CylelinUser user);
