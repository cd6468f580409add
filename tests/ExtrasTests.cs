/*
 * Drives a fresh game through the HUD and menus with typed commands, then checks what results: XP
 * messages, gauge labels, the engine, horn and toggle buttons, camera and vehicle switching,
 * respawn, and arena effects. The arena effects are the turning car stand, the scrolling lava and
 * car sounds that are active only during play. Each test starts with Game.New, which resets
 * preferences and game statics and fixes the random seed. Most tests end by asserting that
 * Host.Errors is empty.
 */
using CarDerby2017;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class ExtrasTests
    {
        /// <summary>
        /// Compares sounds by the name of the clip last played on a source, not by clip objects.
        /// </summary>
        static string Sound(AudioSource source) { return source.lastPlayed.name; }

        [Fact]
        public void HudExtras_TimerGaugesSwitchesAndXpMessages()
        {
            Game.New();
            Game.StartLevel(4);
            HUDMenuEventListner hud = Game.Find<HUDMenuEventListner>("HUD");
            EVP.VehicleController vehicle = hud.target;
            EVP.VehicleVisuals visuals = vehicle.GetComponent<EVP.VehicleVisuals>();
            Vector3 start = vehicle.transform.position;
            // Accelerating before the seat belt is fastened counts one mistake and shows the
            // minus-XP message on a fully visible panel, while the plus label stays hidden.
            Game.Play("tap HUD onPressAccelerateForward true\nwait 1");
            Assert.Equal("Fasten your seat belt! -10 XP", Game.Label("MinusXP"));
            Assert.False(hud.PlusXPLbl.enabled);
            Assert.Equal(1, UserPrefs.mistakes);
            Assert.Equal(1f, hud.msgPanel.alpha);
            // After three seconds of holding the pedal, the gauges must match these exact strings,
            // so the timer's minutes : zero-padded seconds format is checked as text.
            Game.Play("wait 2");
            Assert.Equal("0 : 04", Game.Label("Timer"));
            Assert.Equal("46", Game.Label("Speed"));
            Assert.Equal("3500", Game.Label("Rpm"));
            Assert.Equal("3", Game.Label("Gear"));
            Game.Play("tap HUD onReleaseAccelerateForward\nwait 2");
            Assert.Equal(0f, hud.msgPanel.alpha);

            // With the engine off, the button shows its off object and the brake input is held at
            // 1.
            Game.Play("tap HUD onClickEngine\nwait 0.5");
            Assert.NotNull(Game.Find("EngineOff"));
            Assert.Null(Game.Find("EngineOn"));
            Assert.Equal(1f, vehicle.brakeInput);
            Game.Play("tap HUD onClickEngine\ntap HUD onClickHorn");
            Assert.NotNull(Game.Find("EngineOn"));
            Assert.Equal("VehicleStart", Sound(SoundManager.Instance.vehicleEngineSoundSource));
            Assert.Equal("Horn", Sound(SoundManager.Instance.gamePlayEffectsSource));

            // Each tuple is a HUD method and the on and off objects it swaps between; one tap per
            // method must show the on object and hide the off one.
            foreach ((string method, string on, string off) in new[] { ("onClickWiper", "WiperOn", "WiperOff"), ("onClickHazard", "HazardOn", "HazardOff"), ("onClickLights", "LightsLow", "LightsOff"),
                ("onClickSeatBelt", "SeatBeltOn", "SeatBeltOff"), ("onClickLeftIndi", "LeftIndicatorOn", "LeftIndicatorOff"), ("ToggleSportsMode", "SportsModeOn", "SportsModeOff") })
            {
                Game.Play("tap HUD " + method);
                Assert.NotNull(Game.Find(on));
                Assert.Null(Game.Find(off));
            }
            // The wiper was tapped first, so this also expects that none of the later toggles
            // played a clip on the effects source.
            Assert.Equal("Wiper", Sound(SoundManager.Instance.gamePlayEffectsSource));
            Assert.True(visuals.wipers && visuals.hazards && visuals.headLights && visuals.leftIndicator && vehicle.sportsMode);
            // A single lights tap gives mode 2, even though the button shown is LightsLow.
            Assert.Equal(2, visuals.headLightsMode);
            Assert.NotNull(Game.Find("BeltOn"));
            // The belt reward appears only after a delay, so the wait comes before reading PlusXP.
            Game.Play("wait 0.6");
            Assert.Equal("Seat belt fastened +10 XP", Game.Label("PlusXP"));
            Assert.Equal(1f, hud.msgPanel.alpha);
            // Switching the engine off also turns the wipers off; the second tap restarts the
            // engine for the rest of the test.
            Game.Play("tap HUD onClickEngine");
            Assert.Equal((false, null, true), (visuals.wipers, Game.Find("WiperOn"), Game.Find("WiperOff") != null));
            Game.Play("tap HUD onClickEngine");

            // The right indicator cancels the left, the second hazard tap turns hazards off, and
            // the camera and vehicle taps each move their index from 0 to 1.
            Game.Play("tap HUD onClickRightIndi\ntap HUD onClickCameraButton\ntap HUD ChangeVehicle\ntap HUD onClickHazard");
            Assert.Null(Game.Find("HazardOn"));
            Assert.NotNull(Game.Find("RightIndicatorOn"));
            Assert.Null(Game.Find("LeftIndicatorOn"));
            Assert.True(visuals.rightIndicator);
            Assert.Equal(1, hud.vm.cameraController.cameraMode);
            Assert.Equal(1, hud.vm.selectedVehicle);
            Assert.NotEqual(start, vehicle.transform.position);
            // Respawn puts the car back at the position recorded before driving, with speed zero.
            Game.Play("tap HUD onPressRespawn true");
            Assert.Equal(start, vehicle.transform.position);
            Assert.Equal(0f, vehicle.speed);
            Game.NoErrors();
        }

        [Fact]
        public void ArenaAndMenuEffects_StandTurnsLavaScrollsEngineSoundOnlyWhilePlaying()
        {
            Game.New();
            Transform stand = Game.Find("CarStand").transform;
            float turned = stand.eulerAngles.y;
            Game.Play("wait 1");
            // The menu stand turns 10 degrees in one second, checked to one decimal place.
            Assert.Equal(10f, stand.eulerAngles.y - turned, 1);

            Game.StartLevel(4);
            Material lava = Game.Find<MeshRenderer>("Lava").material;
            GameObject sounds = Game.Car(1).carController.transform.Find("Sounds").gameObject;
            float scrolled = lava.GetTextureOffset("_Splat1").y;
            Game.Play("wait 1");
            // The lava's _Splat1 offset moves 0.5 in one second; car 1's Sounds object is active
            // only while playing, turned off by pause and the level-fail upgrade action and back
            // on by resume.
            Assert.Equal(0.5f, lava.GetTextureOffset("_Splat1").y - scrolled, 2);
            Assert.True(sounds.activeSelf);
            Game.Play("tap HUD onClickPauseButton\nwait 0.1");
            Assert.False(sounds.activeSelf);
            Game.Play("tap Paused onClickResume\nwait 0.1");
            Assert.True(sounds.activeSelf);
            Game.Play("tap Manager LevelFailUpgradeVehicle\nwait 0.1");
            Assert.False(sounds.activeSelf);
            Game.NoErrors();
        }
    }
}
