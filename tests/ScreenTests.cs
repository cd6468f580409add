/*
 * Checks the screens around a level: level complete, crash, pause, store, out of time and the
 * popups. Each is reached by playing a level or setting the game state, then each button is
 * checked for its effect on state, scene, coins and prefs. The const scripts win or crash level 1
 * and win level 2. Manager and Hud read the game manager and the HUD listener, and GoesBack
 * compares against the state before a tap.
 */
using CarDerby2017;
using UnityEngine;
using Xunit;
using static GameManager.GameState;

namespace Tests
{
    public class ScreenTests
    {
        // The player's car rams the enemy's and is left at half health: two stars.
        const string WinLevel1 = "wait 8\nhit car0 car1 50\nwait 2";
        /// <summary>
        /// Level 2 starts on foot, so the player first gets into the car and drives for 6 s before
        /// the same ram.
        /// </summary>
        const string WinLevel2 = "wait 4\ntap HUD ToggleSitButton\nwait 6\nhit car0 car1 50\nwait 2";
        /// <summary>
        /// A hit of 300 on car 2 crashes the player's level.
        /// </summary>
        const string Crash = "wait 8\nhit car0 car2 300\nwait 2";
        /// <summary>
        /// The message shown when a purchase is not paid.
        /// </summary>
        const string Unpaid = "Purchase failed: nothing was bought.";

        static GameManager Manager { get { return SingeltonBase<GameManager>.Instance; } }

        static HUDMenuEventListner Hud { get { return Game.Level.HUD.GetComponent<HUDMenuEventListner>(); } }

        static string Sprite(string name) { return Game.Find<UISprite>(name).spriteName; }

        /// <summary>
        /// Labels are parsed with int.Parse, so a label that is not a whole number throws
        /// FormatException.
        /// </summary>
        static int Cash(string label) { return int.Parse(Game.Label(label)); }

        // The tap goes back to the state before the current one.
        static void GoesBack(string tap)
        {
            // The previous state is read before the tap, since the tap itself changes both states.
            GameManager.GameState previous = Manager.GetPreviousGameState();
            Game.Play(tap + "\nwait 0.1");
            Assert.Equal(previous, Game.State);
        }

        [Fact]
        public void LevelComplete_PaysTheRewardAndRetryContinueHomeGoOn()
        {
            Game.New();
            // From 100 coins, the win adds the sum of the three reward lines. That sum must match
            // TotalCash and be both in UserPrefs and saved under totalCoins.
            UserPrefs.totalCoins = 100;
            Game.StartLevel(1);
            Game.Play(WinLevel1);
            Assert.Equal(LEVELCOMPLETE, Game.State);
            int total = Cash("LevelCompleteCash") + Cash("HealthBonusCash") + Cash("Penalties");
            Assert.Equal(1000, Cash("LevelCompleteCash"));
            Assert.Equal(total, Cash("TotalCash"));
            Assert.Equal(100 + total, UserPrefs.totalCoins);
            Assert.Equal(100 + total, PlayerPrefs.GetInt("totalCoins", 0));
            Assert.Null(Game.Find("LastLevelPanel"));
            Game.Play("tap LevelComplete bttnTweetPressed");
            Assert.Equal(TWEETDAILOG, Game.State);
            // Retry replays level 1 and closes the screen. Continue after a second win opens and
            // loads level 2. Home after winning level 2 opens level 3 and returns to the menus
            // scene.
            Game.Play("tap LevelComplete bttnRetry\nwait 1.5");
            Assert.Equal((GAMEPLAY, 1, false), (Game.State, UserPrefs.currentLevel, Game.Find("LevelComplete") != null));
            Game.Play("tap Tutorial OnClickSkipTutorial\n" + WinLevel1 + "\ntap LevelComplete bttnContinueClicked\nwait 2");
            Assert.Equal(("Lava Env", 2, 2, GAMEPLAY), (Application.loadedLevelName, UserPrefs.currentLevel, UserPrefs.unlockLevelsArrays[0], Game.State));
            Assert.Null(Game.Find("LevelComplete"));
            Game.Play("tap Tutorial OnClickSkipTutorial\n" + WinLevel2 + "\ntap LevelComplete bttnHomeClicked\nwait 0.5");
            Assert.Equal(("MenusScene", 3, 3, MAINMENU), (Application.loadedLevelName, UserPrefs.currentLevel, UserPrefs.unlockLevelsArrays[0], Game.State));
            Assert.NotNull(Game.Find("MainMenu"));
            Game.NoErrors();
        }

        [Fact]
        public void LevelCrash_ShowsPenaltiesAndReviveRetryContinueGoOn()
        {
            Game.New();
            Game.StartLevel(1);
            // 12 mistakes show as 12 penalties here, while 75 later show as 60.
            UserPrefs.mistakes = 12;
            // Revive restores play at once, with REVIVE as the previous state. The player is back
            // in car 0 at full health while the wrecked car 2 stays dead.
            Game.Play(Crash + "\ntap LevelCrash btnRevive");
            Assert.Equal((GAMEPLAY, REVIVE), (Game.State, Manager.GetPreviousGameState()));
            Game.Play("wait 2");
            Assert.Equal((false, true), (Game.Find("LevelCrash") != null, Game.Find("HUD") != null));
            CarStatus car = Game.Car(0);
            Assert.True(car.IsAlive() && car.occupied && car.occupyingPersonStatus.isPlayer);
            Assert.Equal(car.carHealth.maxHealth, car.carHealth.currHealth);
            Assert.False(Game.Car(2).IsAlive());
            // Dropping the car to y -20 crashes the level again within 2 s.
            car.carController.transform.position = new Vector3(0f, -20f, 0f);
            Game.Play("wait 2");
            Assert.Equal((CRASHED, "12", false), (Game.State, Game.Label("Penalties"), Game.Find("HUD") != null));
            // Retry starts level 1 afresh with the tutorial panel.
            Game.Play("tap LevelCrash bttnRetry\nwait 1.5");
            Assert.Equal((GAMEPLAY, true), (Game.State, Game.Find("TutorialPanel") != null));
            UserPrefs.mistakes = 75;
            Game.Play("tap Tutorial OnClickSkipTutorial\n" + Crash);
            Assert.Equal("60", Game.Label("Penalties"));
            Game.Play("tap LevelCrash bttnContinue\nwait 0.5");
            Assert.Equal(("MenusScene", MAINMENU), (Application.loadedLevelName, Game.State));
            Assert.NotNull(Game.Find("MainMenu"));
            Game.NoErrors();
        }

        [Fact]
        public void Pause_StopsTimeShowsSettingsAndResumeRestartExitGoOn()
        {
            Game.New();
            // Tilt control is set in the menu settings before the level, so the pause screen must
            // show it.
            Game.Play("wait 0.1\ntap MainMenu ShowSettings\nwait 0.1\ntap LevelSettings ChangeControlToTilt\ntap LevelSettings HideMenu\nwait 0.1");
            Game.StartLevel(1);
            // While paused, timeScale is 0 and Hud.time holds still over a 1 s wait. The pause
            // screen's toggles write through to UserPrefs, and steer sets accelerometerFactor to
            // 0.
            Game.Play("wait 5\ntap HUD onClickPauseButton\nwait 0.1");
            HUDMenuEventListner hud = Hud;
            float clock = hud.time;
            Game.Play("wait 1");
            Assert.Equal((0f, PAUSED, clock), (Time.timeScale, Game.State, hud.time));
            Assert.Null(Game.Find("HUD"));
            Assert.Equal(new[] { "on", "tilt-p", "touch" }, new[] { Sprite("Sound"), Sprite("Tilt"), Sprite("Touch") });
            Game.Play("tap Paused ToggleSound\ntap Paused ChangeControlToSteer");
            Assert.Equal(new[] { "of", "steering-p" }, new[] { Sprite("Sound"), Sprite("Steer") });
            Assert.True(SingeltonBase<SoundManager>.Instance.GetComponent<AudioSource>().mute);
            Assert.Equal((false, 0), (UserPrefs.isSound, UserPrefs.accelerometerFactor));
            // Resume restores timeScale 1 and the clock runs again. Restart reloads the level with
            // the tutorial. Exit returns to the menus scene with timeScale back at 1.
            Game.Play("tap Paused onClickResume\nwait 1");
            Assert.Equal((1f, GAMEPLAY), (Time.timeScale, Game.State));
            Assert.Equal((false, true, true), (Game.Find("Paused") != null, Game.Find("HUD") != null, hud.time > clock));
            Game.Play("tap HUD onClickPauseButton\nwait 0.1\ntap Paused onClickRestart\nwait 1");
            Assert.Equal((1f, GAMEPLAY, "Lava Env"), (Time.timeScale, Game.State, Application.loadedLevelName));
            Assert.NotNull(Game.Find("TutorialPanel"));
            Game.Play("tap Tutorial OnClickSkipTutorial\nwait 4\ntap HUD onClickPauseButton\nwait 0.1\ntap Paused onClickExit\nwait 0.5");
            Assert.Equal((1f, MAINMENU, "MenusScene"), (Time.timeScale, Game.State, Application.loadedLevelName));
            Game.NoErrors();
        }

        [Fact]
        public void Store_ShowsPackagesAndAnUnpaidPurchaseKeepsTheCoins()
        {
            Game.New();
            // Five packages are listed with their prices and coins. Without a paid answer, buying
            // package 2 shows the failure message and leaves the 1234 coins.
            UserPrefs.totalCoins = 1234;
            Game.Play("wait 0.1\ntap MainMenu ShowShopMenu\nwait 0.1");
            Assert.Equal(STORE, Game.State);
            Assert.Equal("1234", Game.Label("Coins"));
            string[] prices = { "$0.99", "$1.99", "$4.99", "$9.99", "$19.99" };
            string[] coins = { "3,000", "7,000", "20,000", "50,000", "120,000" };
            for (int i = 0; i < 5; i++)
                Assert.Equal((prices[i], coins[i]), (Game.Label("Package" + (i + 1) + "Price"), Game.Label("Package" + (i + 1) + "Coins")));
            Game.Play("tap Store coinsPackage2Pressed\nwait 0.1");
            Assert.Equal(Unpaid, Game.Label("Message"));
            Assert.Equal(1234, UserPrefs.totalCoins);
            Game.Play("tap IAPResult OnClickCross\ntap Store restore\nwait 0.1");
            Assert.Equal("Nothing to restore.", Game.Label("Message"));
            Game.Play("tap IAPResult OnClickCross\ntap Store BackBtn\nwait 0.1");
            Assert.Equal((MAINMENU, false, true), (Game.State, Game.Find("Store") != null, Game.Find("MainMenu") != null));
            Game.NoErrors();
        }

        [Fact]
        public void OutOfTime_BuysTimeOrAsksTheStoreAndHomeRestartSkipGoOn()
        {
            Game.New();
            UserPrefs.totalCoins = 200;
            Game.StartLevel(1);
            // TIMEOVER turns sound off in UserPrefs. Buying 20 s for 150 of the 200 coins takes 20
            // from Hud.time, resumes play and turns sound back on.
            Game.Play("wait 30\ntap GameManager ChangeState TIMEOVER\nwait 0.1");
            Assert.Equal((true, false, false), (Game.Find("OutOfTime") != null, Game.Find("HUD") != null, UserPrefs.isSound));
            float clock = Hud.time;
            Game.Play("tap OutOfTime btnFuel25Clicked");
            Assert.Equal((50, clock - 20f, GAMEPLAY, true), (UserPrefs.totalCoins, Hud.time, Game.State, UserPrefs.isSound));
            Game.Play("wait 0.1");
            Assert.Equal((false, true), (Game.Find("OutOfTime") != null, Game.Find("HUD") != null));
            // With 50 coins left, the same option fails with the unpaid message; the screen stays
            // and sound stays on.
            Game.Play("tap GameManager ChangeState TIMEOVER\nwait 0.1\ntap OutOfTime btnFuel25Clicked\nwait 0.1");
            Assert.Equal(Unpaid, Game.Label("Message"));
            Assert.Equal((50, TIMEOVER, true), (UserPrefs.totalCoins, Game.State, UserPrefs.isSound));
            // Skip sets LEVELSKIP, restart reloads the level, and home goes to vehicle selection
            // in the menus scene.
            Game.Play("tap IAPResult OnClickCross\ntap OutOfTime btnSkipClicked");
            Assert.Equal(LEVELSKIP, Game.State);
            Game.Play("tap OutOfTime btnRestartClicked\nwait 1");
            Assert.Equal((GAMEPLAY, "Lava Env", true), (Game.State, Application.loadedLevelName, UserPrefs.isSound));
            Assert.NotNull(Game.Find("TutorialPanel"));
            Game.Play("tap Tutorial OnClickSkipTutorial\nwait 4\ntap GameManager ChangeState TIMEOVER\nwait 0.1\ntap OutOfTime btnHomeClicked\nwait 0.5");
            Assert.Equal((VEHICLESELECTIONMENU, "MenusScene", true), (Game.State, Application.loadedLevelName, UserPrefs.isSound));
            Game.NoErrors();
        }

        [Fact]
        public void Popups_ButtonsGoByThePreviousStateAndANewEpisodeIsNamed()
        {
            Game.New();
            // Yes on the enjoy popup rates. Each later popup tap checked by GoesBack must return
            // to the state before it, and no leaves RateUsNeverClicked true.
            Game.Play("wait 0.1\nopen LevelEnjoy\nwait 0.1\ntap LevelEnjoy onClickYes");
            Assert.Equal(RATEUS, Game.State);
            GoesBack("tap LevelEnjoy onClickNo");
            Assert.True(UserPrefs.RateUsNeverClicked);
            GoesBack("open NewVehicleUnlocked\ntap NewVehicleUnlocked OnClickCross");
            Assert.Null(Game.Find("NewVehicleUnlocked"));
            GoesBack("open LevelBuyCoin\ntap LevelBuyCoin NoBtnOnBuyCoin");
            // Yes on the buy-coin popup and the store button of the out-of-coins popup both close
            // their popup and open the store.
            Game.Play("tap LevelBuyCoin YesBtnOnBuyCoinClicked\nwait 0.1");
            Assert.Equal((STORE, false, true), (Game.State, Game.Find("LevelBuyCoin") != null, Game.Find("Store") != null));
            GoesBack("open LevelOutOfCoins\ntap LevelOutOfCoins No");
            Assert.Null(Game.Find("LevelOutOfCoins"));
            Game.Play("open LevelOutOfCoins\ntap LevelOutOfCoins StoreButton\nwait 0.1");
            Assert.Equal(STORE, Game.State);
            Assert.Null(Game.Find("LevelOutOfCoins"));

            Game.New();
            Game.StartLevel(1);
            // On the upgrade-vehicle prompt, no shows the crash screen and yes goes to vehicle
            // selection. Home on the out-of-coins popup returns to the main menu.
            Game.Play("wait 8\ntap Manager LevelFailUpgradeVehicle\nwait 0.1");
            Assert.Equal(LEVELFAILUPGRADEVEHICLE, Game.State);
            Game.Play("tap LevelFailUpgradeVehicle NoButtonPressed\nwait 0.1");
            Assert.Equal((CRASHED, true, false), (Game.State, Game.Find("LevelCrash") != null, Game.Find("LevelFailUpgradeVehicle") != null));
            Game.Play("open LevelOutOfCoins\ntap LevelOutOfCoins HomeButton\nwait 0.5");
            Assert.Equal((MAINMENU, "MenusScene"), (Game.State, Application.loadedLevelName));
            Game.StartLevel(1);
            Game.Play("wait 8\ntap Manager LevelFailUpgradeVehicle\nwait 0.1\ntap LevelFailUpgradeVehicle YesButtonPressed\nwait 0.5");
            Assert.Equal((VEHICLESELECTIONMENU, "MenusScene"), (Game.State, Application.loadedLevelName));

            // Level 18 of episode 1 won: its enemies' cars rammed into one another, then Home.
            Game.StartLevel(18);
            // Going home after the win shows the new-episode popup with the unlocked episode's
            // name.
            Game.Play("wait 20\nhit car1 car2 300\nhit car3 car4 300\nhit car5 car6 300\nwait 2\ntap LevelComplete bttnHomeClicked\nwait 0.5");
            Assert.Equal((MAINMENU, "MenusScene"), (Game.State, Application.loadedLevelName));
            Assert.NotNull(Game.Find("NewEpisodeUnlocked"));
            Assert.Equal("TRUCK CRUSH", Game.Label("EpisodeName"));
            Game.NoErrors();
        }
    }
}
