namespace BradaVik.Ad
{
    /// <summary>
    /// One ad area shown by AdManager: its layout and whether it is visible.
    /// </summary>
    public class AdInfo
    {
        public AdInfo(string appId, string unitId, string contentId, int minInterval, int maxInterval)
        {
        }

        public AdType AdType { get; set; }
        public bool IsVisible { get; set; }
    }

    public enum AdType
    {
        Landscape,
        Portrait
    }

    public enum AdvertisingState
    {
        None
    }
}
