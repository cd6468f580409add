/*
 * Shared helpers for all tests: resetting the game, running command scripts, finding active
 * objects by name, and shortcuts into the running level. Test parallelization is off for the
 * assembly because these helpers and the game use static state, so tests run one at a time and
 * each begins with New.
 */
using System;
using System.IO;
using System.Linq;
using CarDerby2017;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    // The game as the example plays it: a new player at the menus, typed commands.
    public static class Game
    {
        static Game()
        {
            // The static constructor sets UNITY_PLAYERPREFS to a temp file named with the process
            // id, so separate test processes keep separate saved preferences.
            Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", Path.Combine(Path.GetTempPath(), "carderby-tests-" + Environment.ProcessId + ".txt"));
        }

        public static void New()
        {
            // Preferences are deleted before UserPrefs.Load so that Load reads from an emptied
            // store. Game statics that outlive a test are then reset, every vehicle's upgrades are
            // set to 1, and the seed is fixed at 7, all before Commands.Start.
            Host.Reset();
            PlayerPrefs.DeleteAll();
            UserPrefs.Load();
            Constants.GameMode = Constants.GAME_MODE.NORMAL;
            WheelControllerGenericNew.curStatus = new WheelControllerGenericNew.Status();
            WheelControllerGenericNew.isFirstTime = true;
            UnityAdsHelper.isRewardedAd = false;
            foreach (VehicleManager.Vehicle vehicle in VehicleManager.vehicleArray)
                vehicle.engineCurrentUpgradeLevel = vehicle.brakeCurrentUpgradeLevel = vehicle.handlingCurrentUpgradeLevel = 1;
            UnityEngine.Random.InitState(7);
            Commands.Start();
        }

        // Runs the commands, one a line; returns what the last show printed.
        public static string Play(string script)
        {
            string shown = "";
            foreach (string line in script.Split('\n'))
            {
                string output = Commands.Run(line.Trim());
                // Empty outputs don't overwrite shown, so the result is the last non-empty output,
                // or "" if every command printed nothing.
                if (output.Length > 0) shown = output;
            }
            return shown;
        }

        public static GameObject Find(string name)
        {
            // Takes the last active match and also accepts spawned copies named with "(Clone)".
            // Returns null when nothing active matches, and Find<T> and Label then fail on that
            // null.
            return Host.Objects.LastOrDefault(go => go.activeInHierarchy && (go.name == name || go.name == name + "(Clone)"));
        }

        public static T Find<T>(string name) where T : Component { return Find(name).GetComponent<T>(); }

        public static string Label(string name) { return Find<UILabel>(name).text; }

        public static GameManager.GameState State { get { return SingeltonBase<GameManager>.Instance.GetCurrentGameState(); } }

        public static ManagerOperations Level { get { return ManagerOperations.instance; } }

        public static CarStatus Car(int i) { return Level.carAccounts.cars[i]; }

        public static PersonController Player { get { return Level.personAccounts.player; } }

        public static CameraController Cam { get { return Find<CameraController>("Main Camera"); } }

        // From the menus into the chosen level, past its tutorial and the countdown.
        public static void StartLevel(int level, bool skipTutorial = true)
        {
            // Raises the unlock for the current episode (array index episode minus one) to at
            // least the requested level and never lowers it.
            UserPrefs.unlockLevelsArrays[UserPrefs.currentEpisode - 1] = Math.Max(level, UserPrefs.unlockLevelsArrays[UserPrefs.currentEpisode - 1]);
            Play("tap MainMenu Play\nwait 0.1\ntap " + level + " OnClick\nwait 1");
            // Passing skipTutorial false leaves the tutorial up for tests that exercise it.
            if (skipTutorial && Find("Tutorial") != null) Play("tap Tutorial OnClickSkipTutorial");
        }

        public static void NoErrors() { Assert.Empty(Host.Errors); }
    }
}
