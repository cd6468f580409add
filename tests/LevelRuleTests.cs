/*
 * Plays single levels from a fresh game and checks gameplay rules. These cover walking and
 * steering input, the stuck-respawn button, how the car registry picks free or healthiest cars,
 * ring geometry, armor and health damage, upgrade levels, enemy car models, and when deaths end a
 * level as crashed or complete. Most tests enter through Level, act through command scripts, and
 * read results from the running ManagerOperations via the static Game helpers.
 */
using System;
using System.Linq;
using CarDerby2017;
using UnityEngine;
using Xunit;
using static Tests.Game;

namespace Tests
{
    public class LevelRuleTests
    {
        /// <summary>
        /// Two positions count as equal within a hundredth of a unit, which leaves room for float
        /// error in the computed ring points.
        /// </summary>
        static bool Near(Vector3 expected, Vector3 actual) { return Vector3.Distance(expected, actual) < 0.01f; }

        static void Level(int level, string wait)
        {
            Game.New();
            Game.StartLevel(level);
            Game.Play(wait);
        }

        // How far car 0 turns while it accelerates for a second.
        static float Turn()
        {
            Transform car = Car(0).carController.transform;
            float heading = car.eulerAngles.y;
            Game.Play("tap HUD onPressAccelerateForward true\nwait 1\ntap HUD onReleaseAccelerateForward");
            // Adding 540, taking modulo 360 and subtracting 180 wraps the change into -180 to 180.
            // Example: a heading from 350 to 10 gives (10 - 350 + 540) % 360 - 180 = 200 - 180 =
            // 20. Because eulerAngles stay within 0 to 360, the sum is always positive before the
            // modulo.
            float turn = ((car.eulerAngles.y - heading + 540f) % 360f) - 180f;
            // Gives the car time to settle, so the next Turn call starts fresh.
            Game.Play("wait 1.5");
            return turn;
        }

        [Fact]
        public void OnFoot_StickSidewaysWalksThePlayerSideways()
        {
            Level(2, "wait 4");
            Vector3 start = Player.transform.position;
            Game.Play("stick 1 0\nwait 1");
            // A pure sideways stick must move the player more than two units in one second.
            Assert.True(Vector3.Distance(start, Player.transform.position) > 2f);
        }

        [Fact]
        public void Driving_SteeringWheelAndTiltTurnTheCar()
        {
            Game.New();
            // With the accelerometer factor at 0, the level is expected to show the steering wheel
            // and no Left button.
            UserPrefs.accelerometerFactor = 0;
            Game.StartLevel(4);
            Game.Play("wait 8");
            Assert.NotNull(Game.Find("SteeringWheel"));
            Assert.Null(Game.Find("Left"));
            // Dragging the pressed wheel by 90 must turn the car more than five degrees in one
            // accelerating second; after release, the turn must be about zero.
            Game.Play("tap SteeringWheel OnPress true\ntap SteeringWheel OnDrag 90,0");
            Assert.True(Turn() > 5f);
            Game.Play("tap SteeringWheel OnPress false");
            Assert.Equal(0f, Turn(), 1);
            // Tilt is chosen from the pause menu, which removes the wheel; a tilt of -0.5 turns
            // the other way.
            Game.Play("tap HUD onClickPauseButton\nwait 0.1\ntap Paused ChangeControlToTilt\ntap Paused onClickResume\nwait 0.1\ntilt -0.5");
            Assert.Null(Game.Find("SteeringWheel"));
            Assert.True(Turn() < -5f);
            Game.Play("tilt 0");
            Assert.Equal(0f, Turn(), 1);
            Game.NoErrors();
        }

        [Fact]
        public void Stuck_RespawnButtonShowsForTwoSecondsEachTimeTheCarIsStuck()
        {
            Level(4, "wait 8");
            // Upside down with W held for over two seconds counts as stuck. The respawn button
            // hides within two seconds of release and shows again the next time the car is stuck.
            Car(0).carController.transform.rotation = Quaternion.Euler(0f, 0f, 180f);
            Game.Play("key W down\nwait 2.2");
            Assert.NotNull(Game.Find("Respawn"));
            Game.Play("key W up\nwait 2");
            Assert.Null(Game.Find("Respawn"));
            Game.Play("key W down\nwait 2.2");
            Assert.NotNull(Game.Find("Respawn"));
        }

        [Fact]
        public void CarAccounts_ClosestFreeCarSkipsOccupiedAndDeadCars()
        {
            Level(9, "wait 0.1");
            CarAccounts accounts = Game.Level.carAccounts;
            // From (30,0,2) car 2 is nearest. Once car 2 is occupied the pick is car 1, and once
            // car 1 is dead it is car 3. When every car is occupied the request returns null.
            Vector3 point = new Vector3(30f, 0f, 2f);
            Assert.Same(Car(2), accounts.RequestClosestFreeCar(point));
            Car(2).occupied = true;
            Assert.Same(Car(1), accounts.RequestClosestFreeCar(point));
            accounts.DeclareDead(Car(1).carController);
            Assert.Same(Car(3), accounts.RequestClosestFreeCar(point));
            foreach (CarStatus car in accounts.cars) car.occupied = true;
            Assert.Null(accounts.RequestClosestFreeCar(point));
        }

        [Fact]
        public void CarAccounts_CarWithMaxHealthThenClosestSkipsOccupiedAndDeadCars()
        {
            Level(9, "wait 0.1");
            CarAccounts accounts = Game.Level.carAccounts;
            Vector3 point = new Vector3(30f, 0f, 2f);
            // Health outranks distance: car 2 is nearest, but lowering cars 0 to 3 to 80 health
            // makes car 4 the pick. After car 4 dies the choice falls back to distance, which
            // gives car 2, and then car 1 once car 2 is occupied.
            Assert.Same(Car(2), accounts.RequestCarWithMaxHealth(point));
            for (int i = 0; i < 4; i++) Car(i).carHealth.currHealth = 80f;
            Assert.Same(Car(4), accounts.RequestCarWithMaxHealth(point));
            accounts.DeclareDead(Car(4).carController);
            Assert.Same(Car(2), accounts.RequestCarWithMaxHealth(point));
            Car(2).occupied = true;
            Assert.Same(Car(1), accounts.RequestCarWithMaxHealth(point));
            foreach (CarStatus car in accounts.cars) car.occupied = true;
            Assert.Null(accounts.RequestCarWithMaxHealth(point));
        }

        [Fact]
        public void CarAccounts_EnemyCarModelsByLevel()
        {
            // Each pair gives a level and the digits of the enemy models spawned after the
            // player's car, in order. Any further cars use the player's chosen model 4, reskinned.
            foreach ((int level, string models) in new[] { (1, "1"), (3, "2"), (6, "31"), (9, "412") })
            {
                Game.New();
                UserPrefs.currentVehicle = 4;
                Game.StartLevel(level);
                CarStatus[] cars = Game.Level.carAccounts.cars;
                Assert.Equal("Car4(Clone)", cars[0].carController.name);
                Assert.Equal(models.Select(m => "Car" + m + "Reskinned(Clone)"), cars.Skip(1).Take(models.Length).Select(c => c.carController.name));
                Assert.All(cars.Skip(1 + models.Length), c => Assert.Equal("Car4Reskinned(Clone)", c.carController.name));
            }
        }

        [Fact]
        public void CommonMethods_RingAndNextLocation()
        {
            Level(4, "wait 0.1");
            CommonMethods ring = CommonMethods.instance;
            // (25,3,0) is inside, but (5,0,5) at about 7 units and (0,0,-41) are not, so the
            // allowed area is a band between an inner and an outer radius.
            Assert.False(ring.IsWithInTheBoundries(new Vector3(5f, 0f, 5f)));
            Assert.True(ring.IsWithInTheBoundries(new Vector3(25f, 3f, 0f)));
            Assert.False(ring.IsWithInTheBoundries(new Vector3(0f, 0f, -41f)));
            Transform probe = new GameObject("Probe").transform;
            probe.position = new Vector3(0f, 0f, -20f);
            // The probe at (0,0,-20) sits at 270 degrees. The true case expects 250 degrees on
            // radius 27.5, and the false case 290 degrees on radius 22.5. From (10,0,10), at 45
            // degrees, the true case gives 25 degrees.
            float a = 250f * Mathf.PI / 180f, b = 290f * Mathf.PI / 180f;
            Assert.True(Near(27.5f * new Vector3(Mathf.Cos(a), 0f, Mathf.Sin(a)), ring.NextLocation(true, probe)));
            Assert.True(Near(22.5f * new Vector3(Mathf.Cos(b), 0f, Mathf.Sin(b)), ring.NextLocation(false, probe)));
            probe.position = new Vector3(10f, 0f, 10f);
            a = 25f * Mathf.PI / 180f;
            Assert.True(Near(27.5f * new Vector3(Mathf.Cos(a), 0f, Mathf.Sin(a)), ring.NextLocation(true, probe)));
        }

        [Fact]
        public void CarHealth_DamageToOtherCarArmorFirstThenHealthAndWreck()
        {
            Game.New();
            // Unlocking the first car upgrade gives car 0 armor, which is used up before health.
            UserPrefs.unlockedCarUpgrades[0] = true;
            Game.StartLevel(4);
            Game.Play("wait 8");
            CarHealth mine = Car(0).carHealth, theirs = Car(1).carHealth;
            theirs.doDamageFactor = 1.5f;
            Game.Play("hit car0 car1 10");
            Assert.Equal(100f, mine.currHealth);
            Assert.Equal(5f / 200f, mine.GetArmorRatio(), 4);
            Assert.Equal(5f / 200f, Game.Find<UISprite>("ArmorFill").fillAmount, 4);
            Assert.Equal(50f, theirs.currHealth);
            // The hit of 4 empties the armor, which removes the Armor display and detaches or
            // destroys the guard while CarDamage stays enabled.
            Game.Play("hit car0 car1 4\nwait 0.2");
            Assert.Equal(100f, mine.currHealth);
            Assert.Equal(0f, mine.GetArmorRatio());
            Assert.Null(Game.Find("Armor"));
            Assert.True(mine.guards[0] == null || mine.guards[0].transform.parent == null);
            Assert.True(mine.GetComponent<CarDamage>().enabled);
            Game.Play("hit car0 car1 10");
            // Car 1's damage factor scales what car 0 takes: once the armor is gone, a hit of 10
            // costs 15 health, from 100 to 85, shown as a 0.85 health fill.
            Assert.Equal(85f, mine.currHealth);
            Assert.Equal(0.85f, Game.Find<UISprite>("HealthFill").fillAmount, 3);
            Assert.Equal(36f, theirs.currHealth);

            PersonController player = Player;
            // A hit of 90 wrecks car 0 and destroys its driver; the state stays GAMEPLAY at 0.5
            // seconds and is CRASHED by 1.1 seconds.
            Game.Play("hit car2 car0 90\nwait 0.5");
            Assert.False(Car(0).IsAlive());
            Assert.True(player == null);
            Assert.Equal(GameManager.GameState.GAMEPLAY, Game.State);
            Game.Play("wait 0.6");
            Assert.Equal(GameManager.GameState.CRASHED, Game.State);
        }

        [Fact]
        public void Upgrades_EngineBrakeAndHandlingLevels()
        {
            // The rows show power following the engine level (2, 3 and 4 give 145, 170 and 220).
            // The damage factor follows the brake level (1.2, 1.5 and 2), and brake power follows
            // the handling level (11000, 13000 and 15000).
            foreach ((int engine, int brake, int handling, float power, float factor, float brakePower) in new[] { (2, 3, 4, 145f, 1.5f, 15000f), (3, 4, 2, 170f, 2f, 11000f), (4, 2, 3, 220f, 1.2f, 13000f) })
            {
                Game.New();
                VehicleManager.Vehicle vehicle = VehicleManager.vehicleArray[UserPrefs.currentVehicle - 1];
                vehicle.engineCurrentUpgradeLevel = engine;
                vehicle.brakeCurrentUpgradeLevel = brake;
                vehicle.handlingCurrentUpgradeLevel = handling;
                Game.StartLevel(4);
                VehicleControl control = Car(0).carController.VC;
                Assert.Equal(power, control.carSetting.carPower);
                Assert.Equal(factor, Car(0).carHealth.doDamageFactor, 4);
                Assert.Equal(brakePower, control.carSetting.brakePower);
            }
        }

        [Fact]
        public void PersonAccounts_RunOverOnFootRespawnsWhileRespawnsRemainThenFails()
        {
            Level(2, "wait 6");
            PersonController enemy = Game.Level.personAccounts.enemies[0].personController;
            Assert.Equal(PersonMode.WalkTowardsCar, enemy.personMode);
            CarStatus target = enemy.carStatus;
            // Running over an enemy walking to its car disables it, leaves that car unclaimed by
            // it, and replaces the enemy's entry with a new controller.
            Game.Play("hit enemy0 car2 20\nwait 0.1");
            Assert.False(enemy.enabled);
            Assert.False(target.occupyingPersonStatus == enemy);
            Assert.NotSame(enemy, Game.Level.personAccounts.enemies[0].personController);

            // Three lives. After ToggleSitButton a hit of 14 is survived but 20 kills, and the
            // camera circles for between 2.4 and 2.6 seconds. The first two deaths then bring a
            // new player that the camera follows; the third keeps the old player and ends in
            // CRASHED.
            for (int life = 0; life < 3; life++)
            {
                PersonController player = Player;
                Game.Play("tap HUD ToggleSitButton\nwait 0.1\nhit player car2 14");
                Assert.True(player.enabled);
                Game.Play("hit player car2 20\nwait 0.5");
                Assert.False(player.enabled);
                Assert.False(player.carStatus.occupied);
                Assert.Equal(CameraType.GivingRoundView, Cam.cameraType);
                Assert.Equal(GameManager.GameState.GAMEPLAY, Game.State);
                Game.Play("wait 2.4");
                Assert.Same(player, Player);
                Game.Play("wait 0.2");
                if (life < 2)
                {
                    Assert.NotSame(player, Player);
                    Assert.Equal(CameraType.FollowPerson, Cam.cameraType);
                    Assert.Same(Player.transform, Cam.target);
                }
                else
                {
                    Assert.Same(player, Player);
                    Assert.Equal(GameManager.GameState.CRASHED, Game.State);
                }
            }
        }

        [Fact]
        public void OnFoot_PlayerRunOverWhileWalkingFreeDiesAndRespawns()
        {
            Level(2, "wait 4");
            PersonController player = Player;
            Assert.Equal(PersonMode.FreeWalk, player.personMode);
            // A player in free walk also dies from a hit of 20 and is replaced within 3.2 seconds.
            Game.Play("hit player car2 20\nwait 3.2");
            Assert.NotSame(player, Player);
        }

        [Fact]
        public void PersonAccounts_PlayerWalkingToACarThatIsWreckedIsRemoved()
        {
            Level(2, "wait 4\ntap HUD ToggleSitButton\nwait 0.2");
            GameObject player = Player.gameObject;
            int car = Array.IndexOf(Game.Level.carAccounts.cars, Player.carStatus);
            // Whichever other car exists hits the player's target car for 300; wrecking it while
            // the player walks there destroys the player object without errors.
            Game.Play("hit car" + (car == 0 ? 1 : 0) + " car" + car + " 300\nwait 0.5");
            Assert.False(Car(car).IsAlive());
            Assert.True(player == null);
            Game.NoErrors();
        }

        [Fact]
        public void PersonAccounts_GameOverOnlyWhenNoEnemyIsLeftDriving()
        {
            Game.New();
            VehicleManager.vehicleArray[0].brakeCurrentUpgradeLevel = 4;
            Game.StartLevel(5);
            PersonAccounts persons = Game.Level.personAccounts;
            Game.Play("wait 3");
            Assert.Null(persons.enemies[1]);
            // The check runs while enemy slot 1 is still empty, and the level carries on until
            // both enemies drive.
            persons.CheckIfGameOver();
            Game.Play("wait 7");
            Assert.All(persons.enemies, e => Assert.Equal(PersonMode.Drive, e.personController.personMode));
            int car = Array.FindIndex(Game.Level.carAccounts.cars, c => c.occupyingPersonStatus == persons.enemies[0].personController);
            // Killing enemy 0 leaves enemy 1 driving, so GAMEPLAY holds. Once enemy 1's object is
            // destroyed, the level completes after a delay between 0.5 and 1.1 seconds.
            Game.Play("hit car0 car" + car + " 35\nwait 1.5");
            Assert.False(persons.enemies[0].IsAlive());
            persons.CheckIfGameOver();
            Game.Play("wait 1.5");
            Assert.Equal(GameManager.GameState.GAMEPLAY, Game.State);
            UnityEngine.Object.Destroy(persons.enemies[1].personController.gameObject);
            Game.Play("wait 0.1");
            persons.CheckIfGameOver();
            Game.Play("wait 0.5");
            Assert.Equal(GameManager.GameState.GAMEPLAY, Game.State);
            Game.Play("wait 0.6");
            Assert.Equal(GameManager.GameState.LEVELCOMPLETE, Game.State);
        }

        [Fact]
        public void BelowTheArena_CarAndPersonDie()
        {
            Level(4, "wait 5");
            PersonController enemy = Game.Level.personAccounts.enemies[0].personController;
            Assert.Equal(PersonMode.WalkTowardsCar, enemy.personMode);
            // Moving car 2 and the walking enemy 20 units below the arena kills both within 0.6
            // seconds, and with no enemy left the level completes.
            Car(2).carController.transform.position = new Vector3(25f, -20f, 0f);
            enemy.transform.position = new Vector3(0f, -20f, 0f);
            Game.Play("wait 0.6");
            Assert.False(Car(2).IsAlive());
            Assert.False(Game.Level.personAccounts.enemies[0].IsAlive());
            Game.Play("wait 1");
            Assert.Equal(GameManager.GameState.LEVELCOMPLETE, Game.State);
        }
    }
}
