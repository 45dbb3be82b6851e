/// <summary>
/// Where the player's welcome bubble is docked on the screen.
/// </summary>
public enum PlayerWelcomeBubbblePosition
{
    Top,
    Center,
    Bottom
}
