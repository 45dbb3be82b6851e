/*
 * Checks that a first run from the Loading scene reaches MainMenu with a Welcome box and 100
 * coins. After the box is dismissed and MainMenu is reloaded, no coins are credited again and no
 * box opens.
 */
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void FirstRunReachesTheMenuAndGivesTheWelcomeCoinsOnce()
    {
        Player.LoadScene("Loading");
        Player.RunSeconds(4.5f);

        Assert.Equal("MainMenu", Player.SceneName);
        Assert.Equal(100, IAPManager.SharedInstance.GetCurrencyBalance("coin"));
        Assert.Equal("Welcome!", Object.FindObjectOfType<UGUIMessageBox>().titleText.text);

        Player.Tap("UGUIMessageBox.OnButton0Clicked");
        Player.LoadScene("MainMenu");
        Player.RunSeconds(4.5f);
        Assert.Equal(100, IAPManager.SharedInstance.GetCurrencyBalance("coin"));
        Assert.False(MessageBoxManager.SharedInstance.IsOpen);
    }
}
