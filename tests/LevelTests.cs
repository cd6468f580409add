/*
 * Plays whole levels through the Game script driver and checks what the player sees and what the
 * cars and persons do: the start countdown, walking and getting into a car, driving by touch
 * buttons and keys, the enemy AI, collision damage, armor and the end of a level. Each test starts
 * from Game.New, enters a level with StartLevel, then alternates Game.Play scripts with asserts on
 * scene objects and component fields. The scripts advance time and send taps, keys, stick input
 * and hits. The static helpers read the level's car and person accounts, so they are usable only
 * after StartLevel. Each test ends with Game.NoErrors.
 */
using System.Linq;
using CarDerby2017;
using UnityEngine;
using Xunit;
using static Tests.Game;

namespace Tests
{
    public class LevelTests
    {
        /// <summary>
        /// Reads the level's enemy list. A slot holds null until that enemy spawns, as the start
        /// test shows, so calling this earlier throws on the null slot.
        /// </summary>
        static PersonController Enemy(int i) { return Game.Level.personAccounts.enemies[i].personController; }
        /// <summary>
        /// Distance in the ground plane only: the y difference is dropped, so a person standing on
        /// a mark counts as on it whatever its height. Example: an offset of (3, 5, 4) gives sqrt(9
        /// + 16) = 5.
        /// </summary>
        static float Dist(Component a, Component b)
        {
            Vector3 d = a.transform.position - b.transform.position;
            return new Vector2(d.x, d.z).magnitude;
        }

        // Into the level, the player at the wheel of car 0.
        static void Driving(int level)
        {
            // The 8 s wait must be long enough for the player to reach Drive mode. If it is not,
            // the assert fails here, before the caller's own checks.
            Game.New();
            Game.StartLevel(level);
            Game.Play("wait 8");
            Assert.Equal(PersonMode.Drive, Player.personMode);
        }

        // The car moves this much along where it faced and turns this much while the commands hold.
        static (float ahead, float turn) Move(string press, string release)
        {
            // Position, facing and heading are taken before the script runs, so both results are
            // relative to where the car was when called.
            Transform car = Car(0).carController.transform;
            Vector3 place = car.position, forward = car.forward;
            float heading = car.eulerAngles.y;
            Game.Play(press + "\nwait 1\n" + release);
            (float, float) moved = (Vector3.Dot(car.position - place, forward), ((car.eulerAngles.y - heading + 540f) % 360f) - 180f);
            // This runs after the result is taken. Motion during this extra 1.5 s is counted
            // neither here nor in the next call, which reads its start afresh.
            Game.Play("wait 1.5");
            return moved;
        }

        [Fact]
        public void LevelStart_TutorialCountdownCarsPersonsMapAndCamera()
        {
            Game.New();
            // Vehicle index 2 is chosen before the level, and the first car in the list below
            // follows that choice.
            UserPrefs.currentVehicle = 2;
            // With false, the tutorial text is showing and the HUD is absent until the skip tap.
            Game.StartLevel(1, false);
            Assert.Equal("Destroy enemy car to complete the level!", Game.Label("Text"));
            Assert.Null(Game.Find("HUD"));
            Game.Play("tap Tutorial OnClickSkipTutorial\nwait 1");
            Assert.NotNull(Game.Find("HUD"));
            Assert.NotNull(Game.Find("321"));
            // Car 0 is the player's chosen vehicle and starts exactly on the CarSpawn1 marker; the
            // other two are the level's reskinned cars.
            Assert.Equal(new[] { "Car2(Clone)", "Car1Reskinned(Clone)", "Car2Reskinned(Clone)" }, Game.Level.carAccounts.cars.Select(c => c.carController.name));
            Assert.Equal(Game.Find("CarSpawn1").transform.position, Car(0).carController.transform.position);
            Assert.Null(Player);
            // At 3.7 s after the skip the countdown is gone and the player exists, but the enemy
            // slot is still empty; it fills within the next 2 s.
            Game.Play("wait 2.7");
            Assert.Null(Game.Find("321"));
            Assert.NotNull(Player);
            Assert.Null(Game.Level.personAccounts.enemies[0]);
            Assert.Equal(CameraType.FollowPerson, Cam.cameraType);
            Assert.Same(Player.transform, Cam.target);
            Game.Play("wait 2");
            Assert.NotNull(Enemy(0));
            Game.Play("wait 2");
            // Map marks must sit within half a unit of their persons on the ground plane. With one
            // enemy, the second enemy mark is absent.
            Assert.True(Dist(Game.Find("PlayerMark").transform, Player) < 0.5f);
            Assert.True(Dist(Game.Find("EnemyMark1").transform, Enemy(0)) < 0.5f);
            Assert.Null(Game.Find("EnemyMark2"));
            Game.NoErrors();
        }

        [Fact]
        public void OnFoot_WalkThenEnterStopGetInAndOut()
        {
            Game.New();
            Game.StartLevel(2);
            // Level 2 starts the player on foot. The sit button's sprite names the action it
            // offers: enter, stop, then exit.
            Game.Play("wait 4");
            PersonController player = Player;
            UIButton sit = Game.Find<UIButton>("SitButton");
            Assert.Equal(PersonMode.FreeWalk, player.personMode);
            Assert.NotNull(Game.Find("Controls"));
            Assert.Equal("enter-up", sit.normalSprite);
            // Tapping while walking starts the walk to the car and already sets the car's
            // occupant. A second tap cancels the walk and frees the car.
            Game.Play("tap HUD ToggleSitButton\nwait 0.2");
            Assert.Equal(PersonMode.WalkTowardsCar, player.personMode);
            Assert.Equal("stop-up", sit.normalSprite);
            CarStatus car = player.carStatus;
            Assert.Same(player, car.occupyingPersonStatus);
            Game.Play("tap HUD ToggleSitButton");
            Assert.Equal(PersonMode.FreeWalk, player.personMode);
            Assert.False(car.occupied);

            Vector3 start = player.transform.position;
            // Stick and W key must each move the player: 0.3 s of stick covers more than 0.8 units
            // and 0.2 s of W more than 0.5. The player must end within 1 unit of the car's door
            // approach point before the get-in tap.
            Game.Play("stick 0 1\nwait 0.3\nstick 0 0");
            Assert.True(Vector3.Distance(start, player.transform.position) > 0.8f);
            start = player.transform.position;
            Game.Play("key W down\nwait 0.2\nkey W up");
            Assert.True(Vector3.Distance(start, player.transform.position) > 0.5f);
            Assert.True(Vector3.Distance(player.transform.position, car.carController.beforeDoorOpeningPos.position) < 1f);

            // Getting in takes time. The mode is Busy at once and the left door stands at 60
            // degrees after 0.6 s. After 1.5 s more the door is shut, the player drives, and
            // camera and controls have switched to the car.
            Game.Play("tap HUD ToggleSitButton");
            Assert.Equal(PersonMode.Busy, player.personMode);
            Game.Play("wait 0.6");
            Assert.Equal(60f, player.carControl.leftDoor.localEulerAngles.y, 1);
            Game.Play("wait 1.5");
            Assert.Equal(PersonMode.Drive, player.personMode);
            Assert.Equal(0f, player.carControl.leftDoor.localEulerAngles.y, 1);
            Assert.Same(player.carControl.transform, Cam.target);
            Assert.Equal(CameraType.FollowCar, Cam.cameraType);
            Assert.NotNull(Game.Find("DrivingControls"));
            Assert.Null(Game.Find("Controls"));
            Assert.Equal("exit-up", sit.normalSprite);

            // Getting out undoes each switch: free walk, car unoccupied, player no longer parented
            // to the car, and the walking controls back.
            Game.Play("tap HUD ToggleSitButton\nwait 2");
            Assert.Equal(PersonMode.FreeWalk, player.personMode);
            Assert.False(player.carStatus.occupied);
            Assert.Null(player.transform.parent);
            Assert.Equal(CameraType.FollowPerson, Cam.cameraType);
            Assert.Null(Game.Find("DrivingControls"));
            Assert.NotNull(Game.Find("Controls"));
            Game.NoErrors();
        }

        [Fact]
        public void Driving_TouchButtonsKeysAndRespawnWhenStuck()
        {
            Driving(4);
            // Each pair presses then releases over a 1 s hold, against thresholds of 1 unit and 5
            // degrees. Left gives a negative wrapped turn and right a positive one, and the brake
            // makes the car back up.
            Assert.True(Move("tap HUD onPressAccelerateForward true", "tap HUD onReleaseAccelerateForward").ahead > 1f);
            Assert.True(Move("tap HUD onPressBrake true", "tap HUD onReleaseBrake").ahead < -1f);
            Assert.True(Move("tap HUD onPressAccelerateForward true\ntap HUD onPressTurnLeft true", "tap HUD onReleaseAccelerateForward\ntap HUD onReleaseTurnLeft").turn < -5f);
            Assert.True(Move("tap HUD onPressAccelerateForward true\ntap HUD onPressTurnRight true", "tap HUD onReleaseAccelerateForward\ntap HUD onReleaseTurnRight").turn > 5f);
            Assert.True(Move("key W down", "key W up").ahead > 1f);
            Assert.True(Move("key S down", "key S up").ahead < -1f);
            Assert.True(Move("key W down\nkey A down", "key W up\nkey A up").turn < -5f);
            Assert.True(Move("key W down\nkey D down", "key W up\nkey D up").turn > 5f);

            Transform car = Car(0).carController.transform;
            // Rolled 180 degrees about z, the car is upside down. With W held, the Respawn button
            // is absent at 1 s and present by 2.2 s.
            car.rotation = Quaternion.Euler(0f, 0f, 180f);
            Game.Play("key W down\nwait 1");
            Assert.Null(Game.Find("Respawn"));
            Game.Play("wait 1.2");
            Assert.NotNull(Game.Find("Respawn"));
            // Respawn puts the car back on CarSpawn1 and upright: up.y above 0.99 means a tilt
            // under about 8 degrees.
            Game.Play("key W up\ntap HUD OnRespawnButtonPressed");
            Assert.Null(Game.Find("Respawn"));
            Assert.Equal(Game.Find("CarSpawn1").transform.position, car.position);
            Assert.True(car.up.y > 0.99f);
            // The script driver is expected to reject this command with ArgumentException, and
            // Game.NoErrors must still pass afterwards.
            Assert.Throws<System.ArgumentException>(() => Game.Play("tap Manager DeclareDead car0"));
            Game.NoErrors();
        }

        [Fact]
        public void EnemyAI_GetsInAttacksBacksOffAndBailsOut()
        {
            Game.New();
            Game.StartLevel(4);
            // At 5 s the enemy is walking to car 1. By 8 s it drives it in attack mode with the
            // player as its target.
            Game.Play("wait 5");
            PersonController enemy = Enemy(0);
            Assert.Equal(PersonMode.WalkTowardsCar, enemy.personMode);
            Game.Play("wait 3");
            Assert.Equal(PersonMode.Drive, enemy.personMode);
            CarStatus car = Car(1);
            Assert.Same(enemy, car.occupyingPersonStatus);
            Assert.Equal(CarAIMode.AttackMode, car.carController.carAIMode);
            Assert.Same(Player.transform, car.carController.targetTransform);
            Transform mine = Car(0).carController.transform, theirs = car.carController.transform;
            // Puts the enemy car 12 units straight ahead of the player's, facing it, so the 1 s
            // check can see it close in to under 10.
            theirs.position = mine.position + mine.forward * 12f;
            theirs.rotation = Quaternion.LookRotation(-mine.forward);
            Game.Play("wait 1");
            float gap = Dist(theirs, mine);
            Assert.True(gap < 10f);
            // A light hit of 5 from car1 must make it back off more than 1 unit beyond the
            // measured gap. A hit of 50 from car0 then makes the enemy leave car 1 and take car 2
            // within 3 s.
            Game.Play("hit car1 car0 5\nwait 1");
            Assert.True(Dist(theirs, mine) > gap + 1f);

            Game.Play("hit car0 car1 50\nwait 3");
            Assert.False(car.occupied);
            Assert.Same(enemy, Car(2).occupyingPersonStatus);
            Game.NoErrors();
        }

        [Fact]
        public void Damage_CollisionHurtsBothCarsAndWrecksAtZero()
        {
            Driving(4);
            CarHealth mine = Car(0).carHealth, theirs = Car(1).carHealth;
            // Kept before the hit, because the first destructable part must come loose (parent
            // null) once damaged.
            Transform bumper = mine.destructableObjects[0].transform;
            // One hit of 20 takes 20 from each car. The player's car goes from 100 to 80 (fill
            // 0.8) and the enemy's to 40, shown as 40 of 60. The enemy's health bar appears, its
            // smoke rate is set and the player's car sparks.
            Game.Play("hit car0 car1 20\nwait 0.1");
            Assert.Equal(80f, mine.currHealth);
            Assert.Equal(40f, theirs.currHealth);
            Assert.Equal(0.8f, Game.Find<UISprite>("HealthFill").fillAmount, 3);
            Assert.Equal(40f / 60f, theirs.healthFillImage.fillAmount, 3);
            Assert.True(theirs.healthCanvas.gameObject.activeSelf);
            Assert.Equal(50f / 3f, theirs.smoke.emission.rate.constant, 2);
            Assert.True(mine.sparks.isPlaying);
            Assert.Null(bumper.parent);

            PersonController enemy = Enemy(0);
            // A second hit of 40 brings the enemy car from 40 to 0. Car and driver are destroyed,
            // so Unity's overloaded null comparison on the held references is true and the
            // accounts report both dead.
            Game.Play("hit car0 car1 40\nwait 0.1");
            Assert.False(Car(1).IsAlive());
            Assert.True(theirs == null);
            Assert.False(Game.Level.personAccounts.enemies[0].IsAlive());
            Assert.True(enemy == null);
            Game.NoErrors();
        }

        [Fact]
        public void Armor_GuardsShownFittedAndUsedUpAndUpgradesApplied()
        {
            Game.New();
            Game.Play("wait 0.1");
            // Upgrades 0 and 2 are unlocked and engine level 2 is set before the menu car is
            // refreshed, so the menu shows guards 0 and 2 of four.
            UserPrefs.unlockedCarUpgrades[0] = UserPrefs.unlockedCarUpgrades[2] = true;
            VehicleManager.vehicleArray[0].engineCurrentUpgradeLevel = 2;
            Game.Play("tap MenuCar UpdateArmorOnDisplay");
            GameObject[] shown = Game.Find<MenuCarsArmorListener>("MenuCar").guards;
            Assert.Equal(new[] { true, false, true, false }, shown.Select(g => g.activeSelf));
            // Starting the level fits the same guards to car 0 and clears every unlock flag. Two
            // guards give an armor ratio of 0.4 and engine level 2 a car power of 145.
            Game.StartLevel(4);
            CarHealth health = Car(0).carHealth;
            Assert.Equal(new[] { true, false, true, false }, health.guards.Select(g => g.activeSelf));
            Assert.Equal(0.4f, health.GetArmorRatio(), 3);
            Assert.DoesNotContain(true, UserPrefs.unlockedCarUpgrades);
            Assert.Equal(145f, health.GetComponent<VehicleControl>().carSetting.carPower);
            Game.Play("wait 8");
            // The armor bar shows the same ratio while driving and is gone once the player gets
            // out.
            Assert.Equal(0.4f, Game.Find<UISprite>("ArmorFill").fillAmount, 3);
            Game.Play("tap HUD ToggleSitButton\nwait 2");
            Assert.Null(Game.Find("ArmorFill"));
            Game.NoErrors();
        }

        [Fact]
        public void LevelEnd_NoEnemyDrivingCompletesLevelAfterOneSecond()
        {
            Driving(4);
            // A hit of 60 wrecks the enemy car. The level is still in GAMEPLAY at 0.5 s and turns
            // LEVELCOMPLETE by 1.1 s. By then the HUD, map and controls are closed, the player's
            // car is kinematic and the success clip is set.
            Game.Play("hit car0 car1 60\nwait 0.5");
            Assert.Equal(GameManager.GameState.GAMEPLAY, Game.State);
            Game.Play("wait 0.6");
            Assert.Equal(GameManager.GameState.LEVELCOMPLETE, Game.State);
            Assert.Null(Game.Find("HUD"));
            Assert.Null(Game.Find("Map"));
            Assert.Null(Game.Find("Controls"));
            Assert.True(Car(0).carController.GetComponent<Rigidbody>().isKinematic);
            Assert.Equal("LevelSuccess", SoundManager.Instance.gamePlayEffectsSource.clip.name);
            Game.NoErrors();
        }
    }
}
