/// <summary>
/// Carries the scene, activity and data from before a Facebook sign-in; Create fills one in from
/// its arguments and returns an empty string in every case.
/// </summary>
public class FacebookContext
{
    public string PreSignInSceneName { get; set; }

    public string PreSignInActivity { get; set; }

    public object PreSignInData { get; set; }

    public static string Create(string preSignInSceneName, string preSignInActivity, object preSignInData)
    {
        FacebookContext context = new FacebookContext
            {
                PreSignInActivity = preSignInActivity,
                PreSignInSceneName = preSignInSceneName,
                PreSignInData = preSignInData
            };

        return string.Empty;
    }
}
