/*
 * Checks the game's rules for progress and money: which level and episode open after a win, how
 * level buttons and modes are locked, where the store's back button returns, what purchases add
 * and what buying time costs. Tests drive the game with Game.Play scripts and set UserPrefs fields
 * directly. Restart stands in for a relaunch after UserPrefs.Save, so saved values are reloaded.
 * NextLevel runs the level-complete logic without playing a level.
 */
using CarDestructionLeague;
using UnityEngine;
using Xunit;
using static GameManager.GameState;

namespace Tests
{
    public class MenuRuleTests
    {
        /// <summary>
        /// Waits out the start, then a hit of 300 between car 0 and car 2 crashes the level, and
        /// the 2 s wait lets the crash screen open.
        /// </summary>
        const string Crash = "wait 8\nhit car0 car2 300\nwait 2";

        /// <summary>
        /// Reads the game manager singleton's previous state, which the store tests compare
        /// against.
        /// </summary>
        static GameManager.GameState Previous { get { return SingeltonBase<GameManager>.Instance.GetPreviousGameState(); } }

        static HUDMenuEventListner Hud { get { return Game.Level.HUD.GetComponent<HUDMenuEventListner>(); } }

        /// <summary>
        /// Clears the host, reloads UserPrefs from saved storage and starts the game again, so
        /// later checks see what was saved.
        /// </summary>
        static void Restart()
        {
            Host.Reset();
            UserPrefs.Load();
            Example.Commands.Start();
        }

        /// <summary>
        /// Sets the episode, the level and that episode's count of open levels, then runs nextLevel
        /// on a fresh component.
        /// </summary>
        static void NextLevel(int episode, int level, int open)
        {
            UserPrefs.currentEpisode = episode;
            UserPrefs.currentLevel = level;
            UserPrefs.unlockLevelsArrays[episode - 1] = open;
            GameObject screen = new GameObject("LevelComplete");
            // The object is made inactive before AddComponent, so Unity does not run the
            // component's Awake or OnEnable, and only nextLevel runs.
            screen.SetActive(false);
            screen.AddComponent<LevelCompleteMenuLocalize>().nextLevel();
        }

        [Fact]
        public void Rules_NextLevel_OpensTheNextLevelOnlyFromTheFrontierAndNoEpisodeAfterTheLast()
        {
            Game.New();
            // From the frontier (level 3, 3 open), both the count and the level become 4. From
            // behind it (level 2, 5 open), only the level advances, to 3. After level 18 of
            // episode 3, the level goes back to 1 within episode 3 and no episode is unlocked.
            NextLevel(1, 3, 3);
            Assert.Equal((4, 4), (UserPrefs.unlockLevelsArrays[0], UserPrefs.currentLevel));
            NextLevel(1, 2, 5);
            Assert.Equal((5, 3), (UserPrefs.unlockLevelsArrays[0], UserPrefs.currentLevel));
            NextLevel(3, 18, 18);
            Assert.Equal((18, 3, 1), (UserPrefs.unlockLevelsArrays[2], UserPrefs.currentEpisode, UserPrefs.currentLevel));
            Assert.Equal((false, 0), (UserPrefs.isNewEpisodeUnlocked, UserPrefs.unlockedEpisodeNumber));
            Assert.Equal(new[] { true, false, false }, UserPrefs.episodeUnlockArray);
        }

        [Fact]
        public void Rules_Level18OfEpisode1_ShowsTheLastPanelAndContinueOpensEpisode2()
        {
            Game.New();
            Game.StartLevel(18);
            // Pairs of enemy cars are rammed into one another with hits of 300, which wins the
            // level and shows the last-level panel.
            Game.Play("wait 20\nhit car1 car2 300\nhit car3 car4 300\nhit car5 car6 300\nwait 2");
            Assert.NotNull(Game.Find("LastLevelPanel"));
            Assert.Null(Game.Find("NormalPanel"));
            // Continue opens episode 2 and keeps episode 1 at 18 open levels. It then loads
            // episode 2's level 1 straight into gameplay.
            Game.Play("tap LevelComplete bttnContinueClicked\nwait 2");
            Assert.Equal(new[] { true, true, false }, UserPrefs.episodeUnlockArray);
            Assert.Equal((true, 2, 18), (UserPrefs.isNewEpisodeUnlocked, UserPrefs.unlockedEpisodeNumber, UserPrefs.unlockLevelsArrays[0]));
            Assert.Equal((2, 1, "Whirlpool Scene", GAMEPLAY), (UserPrefs.currentEpisode, UserPrefs.currentLevel, Application.loadedLevelName, Game.State));
        }

        [Fact]
        public void Rules_LevelButtons_FollowTheCurrentEpisodeAndLockedOnesAskToUnlock()
        {
            Game.New();
            // Episode 2 is current with 3 levels open and level 2 selected, while episode 1 is
            // fully open. The buttons must follow episode 2's numbers.
            UserPrefs.currentEpisode = 2;
            UserPrefs.episodeUnlockArray[1] = true;
            UserPrefs.unlockLevelsArrays[0] = 18;
            UserPrefs.unlockLevelsArrays[1] = 3;
            UserPrefs.currentLevel = 2;
            Game.Play("wait 0.1\ntap MainMenu Play\nwait 0.1");
            Assert.NotNull(Game.Find("UnlockAll"));
            // Levels 1 and 3 are played, 2 is selected and 4 to 8 are locked; only buttons 1 to 3
            // show their number.
            string[] sprites = { "played-up", "selected", "played-up", "lock-overlay", "lock-overlay", "lock-overlay", "lock-overlay", "lock-overlay" };
            for (int level = 1; level <= 8; level++)
            {
                Assert.Equal(sprites[level - 1], Game.Find<UISprite>(level.ToString()).spriteName);
                Assert.Equal(level <= 3, Game.Find(level.ToString()).transform.Find("Number").gameObject.activeSelf);
            }
            // Levels 5 and 4 are both locked but lead to different states. Level 4, the first past
            // the frontier, goes to LOCKEDLEVELUNLOCK, and neither tap changes the current level.
            Game.Play("tap 5 OnClick");
            Assert.Equal(LEVELNOTUNLOCKED, Game.State);
            Game.Play("tap 4 OnClick\nwait 0.1");
            Assert.Equal(LOCKEDLEVELUNLOCK, Game.State);
            Assert.Equal(2, UserPrefs.currentLevel);
            Assert.NotNull(Game.Find("LevelSelection"));
        }

        [Fact]
        public void Rules_Modes_FreeAndKidsOpenWithLevel6_FunByItsFlag_AllUnlockedHidesItsButtons()
        {
            Game.New();
            // With 5 levels of episode 1 open, saved and reloaded, free mode is still locked and
            // its tap goes to the unlock-modes state.
            UserPrefs.unlockLevelsArrays[0] = 5;
            UserPrefs.Save();
            Restart();
            Game.Play("wait 0.1\ntap MainMenu FreeModeClicked");
            Assert.Equal((UNLOCKMODES, Constants.GAME_MODE.FREE), (Game.State, UnlockModesEventListner.mode));
            Assert.Equal((true, false), (Game.Find("FreeLock") != null, Game.Find("Free") != null));
            // Six open levels unlock free mode, modesUnlockArray[2] lets fun mode open level
            // selection, and isAllUnlocked hides the unlock-all and restore buttons.
            UserPrefs.unlockLevelsArrays[0] = 6;
            UserPrefs.modesUnlockArray[2] = true;
            UserPrefs.isAllUnlocked = true;
            UserPrefs.Save();
            Restart();
            Game.Play("wait 0.1");
            Assert.Equal((false, true), (Game.Find("FreeLock") != null, Game.Find("Free") != null));
            Assert.Null(Game.Find("UnlockAll"));
            Assert.Null(Game.Find("Restore"));
            Game.Play("tap MainMenu KidsModeClicked\nwait 0.1");
            Assert.Equal(Constants.GAME_MODE.KIDS, Constants.GameMode);
            Game.Play("tap LevelSelection Back\ntap MainMenu FunModeClicked\nwait 0.1");
            Assert.Equal(Constants.GAME_MODE.FUN, Constants.GameMode);
            Assert.NotNull(Game.Find("LevelSelection"));
        }

        [Fact]
        public void Rules_StoreFromCrashOrTimeOver_BackReturnsToThatScreen()
        {
            Game.New();
            Game.StartLevel(1);
            // A revive for coins, held by other parts of the game, finds too few.
            Game.Play(Crash + "\ntap GameManager ChangeState REVIVE\nopen LevelOutOfCoins\ntap LevelOutOfCoins StoreButton\nwait 0.1");
            Assert.Equal((STORE, CRASHED), (Game.State, Previous));
            Assert.Null(Game.Find("LevelOutOfCoins"));
            Game.Play("tap Store BackBtn\nwait 0.1");
            Assert.Equal(CRASHED, Game.State);
            Assert.NotNull(Game.Find("LevelCrash"));
            Assert.Null(Game.Find("Store"));

            Game.New();
            Game.StartLevel(1);
            // A skip costs coins the player lacks.
            Game.Play("wait 5\ntap GameManager ChangeState TIMEOVER\nwait 0.1\ntap OutOfTime btnSkipClicked\nopen LevelBuyCoin\ntap LevelBuyCoin YesBtnOnBuyCoinClicked\nwait 0.1");
            Assert.Equal((STORE, TIMEOVER), (Game.State, Previous));
            Assert.Null(Game.Find("LevelBuyCoin"));
            Game.Play("tap Store BackBtn\nwait 0.1");
            Assert.Equal(TIMEOVER, Game.State);
            Assert.NotNull(Game.Find("OutOfTime"));
        }

        [Fact]
        public void Rules_Purchases_AddEachPackagesCoinsOnlyWhenPaid_RestoreFindsWhatWasBought()
        {
            Game.New();
            Game.Play("wait 0.1\ntap MainMenu ShowShopMenu\nwait 0.1");
            // With AnswerPaid(true), each package tap succeeds and adds its coins. The running
            // totals are 3000, 10000, 30000, 80000 and 200000, and the coins label shows the same.
            Billing.BillingService.AnswerPaid(true);
            string[] buttons = { "coinsPackage1Pressed", "coinsPackage2Pressed", "coinsPackage3Pressed", "bcoinsPackage4Pressed", "coinsPackage5Pressed" };
            int[] coins = { 3000, 7000, 20000, 50000, 120000 };
            int total = 0;
            for (int i = 0; i < 5; i++)
            {
                total += coins[i];
                Game.Play("tap Store " + buttons[i] + "\nwait 0.1");
                Assert.Equal(("Purchase successful!", total, total.ToString()), (Game.Label("Message"), UserPrefs.totalCoins, Game.Label("Coins")));
                Game.Play("tap IAPResult OnClickCross");
            }
            // The first restore after these purchases reports them restored. After
            // newRestoreButton, a second restore finds nothing.
            Game.Play("tap Store restore\nwait 0.1");
            Assert.Equal("Purchases restored.", Game.Label("Message"));
            Game.Play("tap IAPResult OnClickCross\ntap Store newRestoreButton\ntap Store restore\nwait 0.1");
            Assert.Equal("Nothing to restore.", Game.Label("Message"));
        }

        [Fact]
        public void Rules_OutOfTime_FiftyAndNinetySecondsCost300And500_TooFewCoinsAsksTheStore()
        {
            Game.New();
            // From 950 coins, the 50 s option costs 300 and takes 50 from Hud.time (650 left). The
            // 90 s option costs 500 and takes 90 (150 left). The 20 s option costs the last 150
            // and takes 20 (0 left).
            UserPrefs.totalCoins = 950;
            Game.StartLevel(1);
            Game.Play("wait 5\ntap GameManager ChangeState TIMEOVER\nwait 0.1");
            float clock = Hud.time;
            Game.Play("tap OutOfTime btnFuel50Clicked");
            Assert.Equal((650, clock - 50f), (UserPrefs.totalCoins, Hud.time));
            Game.Play("wait 0.1\ntap GameManager ChangeState TIMEOVER\nwait 0.1");
            clock = Hud.time;
            Game.Play("tap OutOfTime btnFuel75Clicked");
            Assert.Equal((150, clock - 90f), (UserPrefs.totalCoins, Hud.time));
            Game.Play("wait 0.1\ntap GameManager ChangeState TIMEOVER\nwait 0.1");
            clock = Hud.time;
            Game.Play("tap OutOfTime btnFuel25Clicked");
            Assert.Equal((0, clock - 20f), (UserPrefs.totalCoins, Hud.time));
            Game.Play("wait 0.1");
            // With 0 coins and purchases answered as paid, the 20 s option goes through the store:
            // the coins become 3000 and the screen stays on TIMEOVER.
            Billing.BillingService.AnswerPaid(true);
            Game.Play("tap GameManager ChangeState TIMEOVER\nwait 0.1\ntap OutOfTime btnFuel25Clicked\nwait 0.1");
            Assert.Equal((3000, TIMEOVER), (UserPrefs.totalCoins, Game.State));
            Assert.NotNull(Game.Find("OutOfTime"));
        }
    }
}
