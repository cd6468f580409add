/*
 * Checks the main menu, settings, level selection and loading screens through Game.Play scripts
 * and UserPrefs. Printed captures console output during a script, and the main menu test collects
 * it across taps to check the link and analytics lines the game prints. Restart reloads saved
 * UserPrefs as on a relaunch, so coins and settings can be checked after it.
 */
using System;
using System.IO;
using System.Linq;
using CarDestructionLeague;
using UnityEngine;
using Xunit;
using static GameManager.GameState;

namespace Tests
{
    public class MenuTests
    {
        /// <summary>
        /// The sound manager singleton's AudioSource. Its mute flag follows the sound setting and
        /// the loading screen.
        /// </summary>
        static AudioSource Music { get { return SingeltonBase<SoundManager>.Instance.GetComponent<AudioSource>(); } }

        static string Sprite(string name) { return Game.Find<UISprite>(name).spriteName; }

        static void Restart()
        {
            Host.Reset();
            UserPrefs.Load();
            Example.Commands.Start();
        }

        // Plays the commands; returns what the game printed meanwhile.
        static string Printed(string script)
        {
            // Console.Out is swapped for a StringWriter only while the script runs. The finally
            // puts the old writer back even if Play throws, so output outside the script is not
            // captured.
            TextWriter old = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try { Game.Play(script); }
            finally { Console.SetOut(old); }
            return output.ToString();
        }

        [Fact]
        public void MainMenu_ShowsSavedCoinsAndEveryButtonGoesWhereItShould()
        {
            Game.New();
            // Coins saved before Restart must come back through UserPrefs.Load and show on the
            // main menu.
            UserPrefs.totalCoins = 750;
            UserPrefs.Save();
            Restart();
            string printed = Printed("wait 0.1\ntap MainMenu InvincibleModeClicked");
            Assert.Equal("750", Game.Label("Coins"));
            Assert.Equal((UNLOCKMODES, Constants.GAME_MODE.INVINCIBLE), (Game.State, UnlockModesEventListner.mode));
            // The share panel's height is read before the share tap; 0.5 s after it, the panel
            // must be 0.8 lower.
            float panelY = Game.Find("SocialPanel").transform.position.y;
            printed += Printed("tap MainMenu ShowSharePanel\nwait 0.5");
            Assert.Equal("share-p", Sprite("SocialBtn"));
            Assert.Equal(panelY - 0.8f, Game.Find("SocialPanel").transform.position.y, 3);
            printed += Printed("tap MainMenu MoreGames");
            Assert.Equal(MOREGAMES, Game.State);
            // Fb and Tweet print their OpenURL lines, which are checked below on the collected
            // output.
            printed += Printed("tap MainMenu Fb\ntap MainMenu Tweet\ntap MainMenu onClickUnlockAll");
            Assert.Equal(UNLOCKALL, Game.State);
            Assert.Contains("OpenURL http://www.facebook.com/examplegamestudio", printed);
            Assert.Contains("OpenURL http://www.twitter.com/Brilaro", printed);
            // Not captured: only its restore message is checked.
            Game.Play("tap MainMenu onClickRestore\nwait 0.1");
            Assert.Equal("Nothing to restore.", Game.Label("Message"));
            printed += Printed("tap IAPResult OnClickCross\ntap MainMenu ShowSettings\nwait 0.1");
            Assert.Equal((LEVELSETTINGS, true), (Game.State, Game.Find("LevelSettings") != null));
            printed += Printed("tap LevelSettings HideMenu\nwait 0.1\ntap MainMenu ShowShopMenu\nwait 0.1");
            Assert.NotNull(Game.Find("Store"));
            printed += Printed("tap Store BackBtn\nwait 0.1\ntap MainMenu Play\nwait 0.1");
            Assert.NotNull(Game.Find("LevelSelection"));
            Assert.Null(Game.Find("MainMenu"));
            // The mode is set to kids directly, so the normal-mode tap must switch it back.
            Constants.GameMode = Constants.GAME_MODE.KIDS;
            printed += Printed("tap LevelSelection Back\nwait 0.1\ntap MainMenu NormalModeClicked\nwait 0.1");
            Assert.NotNull(Game.Find("LevelSelection"));
            Assert.Equal(Constants.GAME_MODE.NORMAL, Constants.GameMode);
            // Each of these main-menu taps must have printed an analytics design event. printed
            // holds the output of all captured scripts above.
            foreach (string design in new[] { "Play", "MoreGames", "Facebook", "Twitter", "Settings", "Shop", "NormalMode" })
                Assert.Contains("[analytics] design MainMenu:" + design, printed);
            Game.NoErrors();
        }

        [Fact]
        public void Settings_SoundControlsAndGraphicsShowAndAreKeptAfterARestart()
        {
            Game.New();
            Game.Play("wait 0.1\ntap MainMenu ShowSettings\nwait 0.1");
            Assert.Equal(new[] { "on", "touch-p", "medium-off" }, new[] { Sprite("Sound"), Sprite("Touch"), Sprite("Medium") });
            // Three changes: mute, steer control and low graphics. The music mutes at once.
            Game.Play("tap LevelSettings ToggleSound\ntap LevelSettings ChangeControlToSteer\ntap LevelSettings ChangeRestoLow");
            Assert.True(Music.mute);
            Assert.Equal(new[] { "of", "steering-p", "touch", "tilt" }, new[] { Sprite("Sound"), Sprite("Steer"), Sprite("Touch"), Sprite("Tilt") });
            Assert.Equal(new[] { "high-off", "medium-off", "low-on" }, new[] { Sprite("High"), Sprite("Medium"), Sprite("Low") });
            // The store opened from settings must return to settings, and hiding settings returns
            // to the main menu.
            Game.Play("tap LevelSettings ShowShopMenu\nwait 0.1");
            Assert.NotNull(Game.Find("Store"));
            Game.Play("tap Store BackBtn\nwait 0.1\ntap LevelSettings HideMenu\nwait 0.1");
            Assert.Equal((MAINMENU, false, true), (Game.State, Game.Find("LevelSettings") != null, Game.Find("MainMenu") != null));
            // After a relaunch, all three choices and the mute are read back. The second round
            // sets tilt and medium and unmutes.
            Restart();
            Game.Play("wait 0.1\ntap MainMenu ShowSettings\nwait 0.1");
            Assert.Equal(new[] { "of", "steering-p", "low-on" }, new[] { Sprite("Sound"), Sprite("Steer"), Sprite("Low") });
            Assert.True(Music.mute);
            Game.Play("tap LevelSettings ToggleSound\ntap LevelSettings ChangeControlToTilt\ntap LevelSettings ChangeRestoMed");
            Assert.Equal(new[] { "on", "tilt-p", "medium-on" }, new[] { Sprite("Sound"), Sprite("Tilt"), Sprite("Medium") });
            Assert.False(Music.mute);
            Game.NoErrors();
        }

        [Fact]
        public void LevelSelection_PagesPanelsAndItsButtonsGoWhereTheyShould()
        {
            Game.New();
            // With 10 levels open, there are 18 level buttons in all across three panels, and the
            // middle panel shows first.
            UserPrefs.unlockLevelsArrays[0] = 10;
            Game.Play("wait 0.1\ntap MainMenu Play\nwait 0.1");
            Assert.Equal(18, Host.Objects.Count(go => go.CompareTag("btnLevel")));
            GameObject[] panels = Host.Objects.Where(go => go.name.StartsWith("Panel")).ToArray();
            // Reads each panel's activeSelf in the order Host.Objects gives them.
            Func<bool[]> shown = () => panels.Select(p => p.activeSelf).ToArray();
            Assert.Equal(new[] { false, true, false }, shown());
            // LeftPanel steps from the middle panel to the first, then to the third. RightPanel
            // from the third wraps to the first, which settles at x 0 after 1.5 s.
            Game.Play("tap LevelSelection LeftPanel");
            Assert.Equal(new[] { true, false, false }, shown());
            Game.Play("tap LevelSelection LeftPanel");
            Assert.Equal(new[] { false, false, true }, shown());
            Game.Play("tap LevelSelection RightPanel\nwait 1.5");
            Assert.Equal(new[] { true, false, false }, shown());
            Assert.Equal(0f, panels[0].transform.localPosition.x, 3);
            Game.Play("tap LevelSelection Shop\nwait 0.1");
            Assert.NotNull(Game.Find("Store"));
            Game.Play("tap Store BackBtn\nwait 0.1");
            // Store back from level selection returns to the MAINMENU state while level selection
            // stays open.
            Assert.Equal((MAINMENU, false, true), (Game.State, Game.Find("Store") != null, Game.Find("LevelSelection") != null));
            Game.Play("tap LevelSelection UnlockAllLevels");
            Assert.Equal(UNLOCKALLLEVELS, Game.State);
            Game.Play("tap LevelSelection Back");
            Assert.Equal((true, false), (Game.Find("MainMenu") != null, Game.Find("LevelSelection") != null));
            // Level 3 is open, so its tap loads episode 1's arena and plays it.
            Game.Play("tap MainMenu Play\nwait 0.1\ntap 3 OnClick\nwait 1");
            Assert.Equal((3, "Lava Env", GAMEPLAY), (UserPrefs.currentLevel, Application.loadedLevelName, Game.State));
            Game.NoErrors();
        }

        [Fact]
        public void Loading_LoadsTheEpisodesArenaMutedThenPlays()
        {
            // The arena scene for episodes 1 to 3, in order.
            string[] arenas = { "Lava Env", "Whirlpool Scene", "RoofTop Env" };
            for (int episode = 1; episode <= 3; episode++)
            {
                Game.New();
                UserPrefs.currentEpisode = episode;
                // Only episode 3 sets isIgnoreAds, so only then are the ads messages absent or
                // inactive.
                UserPrefs.isIgnoreAds = episode == 3;
                UserPrefs.Save();
                Restart();
                Game.Play("wait 0.1");
                Assert.Equal(episode != 3, Game.Find("AdsMessage") != null);
                // Loading shows within 0.04 s with the music muted. By 0.06 s the arena is loaded,
                // and by 0.56 s the loading screen is gone, play has started and the music is
                // back.
                Game.Play("tap MainMenu Play\nwait 0.1\ntap 1 OnClick");
                Assert.Equal(LOADING, Game.State);
                Game.Play("wait 0.04");
                Assert.NotNull(Game.Find("Loading"));
                Assert.Equal(episode != 3, Game.Find("Loading").transform.Find("AdsMessage").gameObject.activeSelf);
                Assert.True(Music.mute);
                Game.Play("wait 0.02");
                Assert.Equal(arenas[episode - 1], Application.loadedLevelName);
                Game.Play("wait 0.5");
                Assert.Equal(GAMEPLAY, Game.State);
                Assert.Null(Game.Find("Loading"));
                Assert.False(Music.mute);
                Game.NoErrors();
            }
        }
    }
}
