/// <summary>
/// Login progress states, including guest login, waiting for a response, and registration.
/// </summary>
public enum LoginState
{
    NotLoggedIn,
    LoggedIn,
    GuestLogin,
    WaitingResponse,
    RegisterDialog
}
