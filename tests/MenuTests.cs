using UnityEngine;
using Xunit;

namespace Tests
{
    public class MenuTests
    {
        [Fact]
        public void MainMenuShowsCoinsAndGoesToLevelSelection()
        {
            Game.New();
            UserPrefs.totalCoins = 750;
            Game.Play("wait 0.1\ntap MainMenu Play\nwait 0.1");
            Assert.Equal("750", Game.Label("Coins"));
            Assert.True(Game.Find("LevelSelection").activeSelf);
            Assert.Null(Game.Find("MainMenu"));
            Game.NoErrors();
        }
    }
}
