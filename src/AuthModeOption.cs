/// <summary>
/// Three authentication modes, Auth, AuthOnce and AuthOnceWss, numbered 0 to 2.
/// </summary>
public enum AuthModeOption
{
    Auth,
    AuthOnce,
    AuthOnceWss
}
