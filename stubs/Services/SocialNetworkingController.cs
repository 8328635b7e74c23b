// Stands in for SocialNetworkingController, the game's bridge to Facebook sign-in.
// No network: a sign-in attempt fails (OnFailedLogin) unless a test has set LoginSucceeds,
// in which case the player becomes logged in and OnSuccessedLogin is raised.
using System;

public static class SocialNetworkingController
{
    public static event Action OnSuccessedLogin;
    public static event Action OnFailedLogin;

    /// <summary>Set by a test to make the next sign-in attempts succeed (default: they fail).</summary>
    public static bool LoginSucceeds;

    /// <summary>The app id handed to Init.</summary>
    public static string AppId { get; private set; }

    private static bool _loggedIn;

    public static void Init(string appId)
    {
        AppId = appId;
    }

    public static bool IsLoggedIn()
    {
        return _loggedIn;
    }

    public static void LoginWithRequestedPermissions()
    {
        if (LoginSucceeds)
        {
            _loggedIn = true;
            if (OnSuccessedLogin != null)
                OnSuccessedLogin();
        }
        else
        {
            _loggedIn = false;
            if (OnFailedLogin != null)
                OnFailedLogin();
        }
    }

    public static void Logout()
    {
        _loggedIn = false;
    }
}
