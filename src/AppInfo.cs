/// <summary>
/// Plain data holder for one entry in a more-games listing: icon resource name, display name,
/// description, one store id per platform and a short link id. The constructor copies each argument
/// to its property. The listing code treats an empty id as "not offered on that store".
/// </summary>
public class AppInfo
{
    public AppInfo(string iconName, string name, string description, string wp8AppId, string win8AppId, string androidAppId, string iOSAppId, string NSTLLAppId)
    {
        IconName = iconName;
        Name = name;
        Description = description;
        WP8AppId = wp8AppId;
        Win8AppId = win8AppId;
        AndroidAppId = androidAppId;
        this.iOSAppId = iOSAppId;
        this.NSTLLAppId = NSTLLAppId;
    }

    public string IconName { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public string WP8AppId { get; set; }
    public string Win8AppId { get; set; }
    public string AndroidAppId { get; set; }
    public string iOSAppId { get; set; }
    public string NSTLLAppId { get; set; }
}
