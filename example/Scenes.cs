/*
 * Builds the game's sounds, car and person prefabs, menu screens and scenes in code, registering
 * each with Host so the game's scripts can find them by name or Resources path. Register hands
 * Host one asset-building step and one builder per scene name. BuildAssets fills the static prefab
 * fields, and BuildArena later passes those same prefabs to the arena's CarAccounts and
 * PersonAccounts, so arenas rely on the assets step having run first. Small helpers make named,
 * parented, optionally inactive objects, points and NGUI widgets. The scene builders wire these
 * objects into the fields of the game's components.
 */
using CarDerby2017;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;

namespace Example
{
    // The host's part that Unity's editor would hold: the game's scenes and prefabs, built in code.
    // The art is blank placeholders; every object and field the game's scripts read is here.
    public static class Scenes
    {
        /// <summary>
        /// Sizes both car prefab arrays, and index i becomes the name suffix i + 1: with 4 the
        /// models are Car1 to Car4 and Car1Reskinned to Car4Reskinned.
        /// </summary>
        public const int CarModels = 4;
        /// <summary>
        /// One count sizes three parallel arrays in each arena: car spawn points, person spawn
        /// points and the minimap's enemy marks, so index i of each belongs to the same slot.
        /// </summary>
        public const int CarSpawns = 8;
        /// <summary>
        /// Parallel arrays set in BuildAssets: the same index is the same model in its normal and
        /// reskinned colours, and both are handed unchanged to CarAccounts.
        /// </summary>
        static GameObject[] carPrefabs, carPrefabsReskinned;
        /// <summary>
        /// playerPrefab is also Register's marker that assets already exist.
        /// </summary>
        static GameObject playerPrefab, enemyPrefab;

        public static void Register()
        {
            // Once BuildAssets has set playerPrefab, any later call returns here, so resources and
            // scenes are not registered a second time.
            if (playerPrefab != null) return;
            Host.Build(BuildAssets);
            Host.AddScene("MenusScene", BuildMenus);
            // Only the lava scene gets the extra Lava object; the other two names build the same
            // arena without it.
            Host.AddScene("Lava Env", () => BuildArena(true));
            Host.AddScene("Whirlpool Scene", () => BuildArena(false));
            Host.AddScene("RoofTop Env", () => BuildArena(false));
        }

        static void BuildAssets()
        {
            // Each name is registered as a resource at "Sounds/<name>", holding an AudioClip with
            // that same name.
            foreach (string clip in new[] { "Music", "ButtonClick", "Applause", "LevelSuccess", "LevelFail", "VehicleStart", "Horn", "Wiper" })
                Host.AddResource("Sounds/" + clip, new AudioClip(clip));
            carPrefabs = new GameObject[CarModels];
            carPrefabsReskinned = new GameObject[CarModels];
            for (int i = 0; i < CarModels; i++)
            {
                // Body colours run across the index: i = 0 gives (0, 0.5, 1) and i = 3 gives (0.6,
                // 0.5, 1); the reskinned line below gives (1, 0, 0.2) up to (1, 0.6, 0.2).
                carPrefabs[i] = Car("Car" + (i + 1), new Color(0.2f * i, 0.5f, 1f));
                carPrefabsReskinned[i] = Car("Car" + (i + 1) + "Reskinned", new Color(1f, 0.2f * i, 0.2f));
            }
            playerPrefab = Person("Player");
            enemyPrefab = Person("Enemy");
            // Screens are registered in the same step as the prefabs, so the Resources paths
            // GameManager loads exist alongside the cars.
            BuildScreens();
        }

        #region helpers
        /// <summary>
        /// Parents with worldPositionStays false, so any local position set afterwards is relative
        /// to the parent. The active flag is applied after parenting, and a null parent leaves the
        /// object at the scene root.
        /// </summary>
        static GameObject Obj(string name, Transform parent = null, bool active = true)
        {
            GameObject go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            go.SetActive(active);
            return go;
        }

        /// <summary>
        /// Returns the new component, not the object, which is why callers reach for .transform or
        /// .gameObject on the result.
        /// </summary>
        static T Obj<T>(string name, Transform parent, bool active = true) where T : Component
        {
            return Obj(name, parent, active).AddComponent<T>();
        }

        /// <summary>
        /// Sets only local position and yaw relative to the parent; pitch and roll stay zero, so
        /// every spawn or marker point is upright.
        /// </summary>
        static Transform Point(string name, Transform parent, float x, float y, float z, float yaw = 0f)
        {
            Transform point = Obj(name, parent).transform;
            point.localPosition = new Vector3(x, y, z);
            point.localEulerAngles = new Vector3(0f, yaw, 0f);
            return point;
        }

        static UILabel Label(string name, Transform parent, string text = "")
        {
            UILabel label = Obj<UILabel>(name, parent);
            label.text = text;
            return label;
        }

        static GameObject Sprite(string name, Transform parent, string spriteName = "", bool active = true)
        {
            GameObject go = Obj(name, parent, active);
            go.AddComponent<UISprite>().spriteName = spriteName;
            return go;
        }

        // A button whose sprite shows a setting: sound on/off, controls, graphics.
        static GameObject Toggle(string name, Transform parent, string spriteName = "")
        {
            GameObject go = Sprite(name, parent, spriteName);
            go.AddComponent<UIPlaySound>();
            return go;
        }

        /// <summary>
        /// Screens have no parent and are registered under "MenusNew/&lt;name&gt;", the same prefix
        /// that GameManager's screens table passes to Resources.Load.
        /// </summary>
        static GameObject Screen(string name)
        {
            GameObject screen = Obj(name);
            Host.AddResource("MenusNew/" + name, screen);
            return screen;
        }
        #endregion

        #region prefabs
        /// <summary>
        /// Assembles a car on one root tagged "Car": physics, control, damage, health and sound
        /// components, plus the child points and parts those components are given.
        /// </summary>
        static GameObject Car(string name, Color color)
        {
            GameObject car = Obj(name);
            car.tag = "Car";
            Transform t = car.transform;
            car.AddComponent<Rigidbody>().mass = 1000f;
            VehicleControl control = car.AddComponent<VehicleControl>();
            // VehicleControl starts disabled on every car prefab.
            control.enabled = false;
            car.AddComponent<CarDamage>();
            CarController controller = car.AddComponent<CarController>();
            CarHealth health = car.AddComponent<CarHealth>();
            car.AddComponent<CarSoundAsst>();

            Obj<MeshRenderer>("Body", t).sharedMaterials[0].color = color;
            controller.leftDoor = Obj<MeshRenderer>("LeftDoor", t).transform;
            controller.leftDoor.localPosition = new Vector3(-1f, 0.5f, 0.5f);
            controller.carMeshStatic = Obj("StaticMesh", t);
            controller.CarMeshDynamic = Obj("DynamicMesh", t);
            // The driver, door and corner points all lie on the car's left side, at negative x:
            // the driver at -0.4, the spot before the door opens at -2 and after it at -1.2, and
            // the corners at -2 with z at ±2.5.
            controller.driversPos = Point("DriversPos", t, -0.4f, 0.5f, 0f);
            controller.beforeDoorOpeningPos = Point("BeforeDoor", t, -2f, 0f, 0.3f);
            controller.afterDoorOpeningPos = Point("AfterDoor", t, -1.2f, 0.3f, 0.3f);
            controller.frontLeftCorner = Point("FrontLeft", t, -2f, 0f, 2.5f);
            controller.backLeftCorner = Point("BackLeft", t, -2f, 0f, -2.5f);
            controller.mainWheelColliders = Obj("Wheels", t);
            // Four WheelColliders go under Wheels; the DummyWheels holder below gets no children.
            for (int i = 0; i < 4; i++) Obj<WheelCollider>("Wheel" + (i + 1), controller.mainWheelColliders.transform);
            controller.dummyWheelColliders = Obj("DummyWheels", t);

            health.maxHealth = 100f;
            health.doDamageFactor = 1f;
            health.fullColor = Color.green;
            health.emptyColor = Color.red;
            health.healthCanvas = Obj<Canvas>("HealthBar", t);
            health.healthFillImage = Obj<Image>("Fill", health.healthCanvas.transform);
            health.smoke = Obj<ParticleSystem>("Smoke", t);
            health.sparks = Obj<ParticleSystem>("Sparks", t);
            // Two breakable parts: the bumper at the front (z 2.3) and the spoiler at the rear,
            // higher up (z -2.3, y 1).
            health.destructableObjects = new[] { Obj<MeshRenderer>("Bumper", t), Obj<MeshRenderer>("Spoiler", t) };
            health.destructableObjects[0].transform.localPosition = new Vector3(0f, 0.3f, 2.3f);
            health.destructableObjects[1].transform.localPosition = new Vector3(0f, 1f, -2.3f);
            health.guards = Guards(t);

            Transform sounds = Obj("Sounds", t).transform;
            // Only the idle engine source is assigned; the Crash source exists as a child but no
            // field refers to it.
            control.carSounds.IdleEngine = Obj<AudioSource>("IdleEngine", sounds);
            Obj<AudioSource>("Crash", sounds);
            // Standing is a child with a trigger BoxCollider, so it reports overlaps without
            // blocking other bodies.
            Obj<CarStanding>("Standing", t).gameObject.AddComponent<BoxCollider>().isTrigger = true;
            return Host.Prefab(car);
        }

        // Four guards, each 20 × (i + 1) armor, under a holder the game shows.
        static GameObject[] Guards(Transform car)
        {
            // The holder is created inactive, so all four guards stay hidden until something
            // activates the holder.
            Transform holder = Obj("Guards", car, false).transform;
            GameObject[] guards = new GameObject[4];
            for (int i = 0; i < guards.Length; i++) guards[i] = Obj<MeshRenderer>("Guard" + (i + 1), holder).gameObject;
            return guards;
        }

        /// <summary>
        /// A walking person: physics body, capsule, animator, third-person character and navmesh
        /// components, with PersonController starting in FreeWalk mode and given the skinned mesh
        /// child.
        /// </summary>
        static GameObject Person(string name)
        {
            GameObject person = Obj(name);
            person.AddComponent<Rigidbody>();
            person.AddComponent<CapsuleCollider>();
            person.AddComponent<Animator>();
            person.AddComponent<ThirdPersonCharacter>();
            person.AddComponent<NavMeshAgent>();
            person.AddComponent<NavMeshController>();
            PersonController controller = person.AddComponent<PersonController>();
            controller.personMode = PersonMode.FreeWalk;
            controller.personMesh = Obj<SkinnedMeshRenderer>("Mesh", person.transform);
            person.AddComponent<DeathHelper>();
            return Host.Prefab(person);
        }

        // Every screen GameManager opens from Resources, and the popups of the game's other parts.
        static void BuildScreens()
        {
            // Each screen is a root object with its listener component; children made with active
            // false start hidden.
            GameObject loading = Screen("Loading");
            LoadingMenuEventListner loadingListener = loading.AddComponent<LoadingMenuEventListner>();
            loadingListener.spinner = Obj("Spinner", loading.transform);
            // TapToStart starts hidden while the Spinner is shown.
            loadingListener.tapToStart = Obj("TapToStart", loading.transform, false);
            loadingListener.addMessage = Label("AdsMessage", loading.transform, "Remove ads in the store").gameObject;

            GameObject paused = Screen("Paused");
            PauseMenuEventListner pause = paused.AddComponent<PauseMenuEventListner>();
            pause.soundBtn = Toggle("Sound", paused.transform);
            pause.touchControl = Toggle("Touch", paused.transform);
            pause.steerControl = Toggle("Steer", paused.transform);
            // Pause offers sound and the three control schemes; LevelSettings below has the same
            // four plus three graphics levels.
            pause.tiltControl = Toggle("Tilt", paused.transform);

            GameObject complete = Screen("LevelComplete");
            LevelCompleteMenuLocalize completeMenu = complete.AddComponent<LevelCompleteMenuLocalize>();
            completeMenu.levelCompleteCash = Label("LevelCompleteCash", complete.transform);
            completeMenu.healthBonusCash = Label("HealthBonusCash", complete.transform);
            completeMenu.totalCash = Label("TotalCash", complete.transform);
            completeMenu.penalties = Label("Penalties", complete.transform);
            completeMenu.normalPanel = Obj("NormalPanel", complete.transform);
            // The normal result panel is shown and the last-level panel starts hidden.
            completeMenu.lastLevelpanel = Obj("LastLevelPanel", complete.transform, false);
            completeMenu.Star1Filled = Obj("Star1", complete.transform);
            completeMenu.Star2Filled = Obj("Star2", complete.transform);
            completeMenu.Star3Filled = Obj("Star3", complete.transform);

            GameObject crash = Screen("LevelCrash");
            crash.AddComponent<LevelCrashMenuLocalize>().penalties = Label("Penalties", crash.transform);

            Screen("LevelFailUpgradeVehicle").AddComponent<LevelFailUpgradeVehicle>();
            Screen("OutOfTime").AddComponent<OutOfTimeEventListner>();

            GameObject settings = Screen("LevelSettings");
            LevelSettingsMenuEventListner settingsMenu = settings.AddComponent<LevelSettingsMenuEventListner>();
            settingsMenu.coinsLabel = Label("Coins", settings.transform);
            settingsMenu.soundBtn = Toggle("Sound", settings.transform);
            settingsMenu.touchControl = Toggle("Touch", settings.transform);
            settingsMenu.steerControl = Toggle("Steer", settings.transform);
            settingsMenu.tiltControl = Toggle("Tilt", settings.transform);
            settingsMenu.high = Toggle("High", settings.transform);
            settingsMenu.med = Toggle("Medium", settings.transform);
            settingsMenu.low = Toggle("Low", settings.transform);

            GameObject store = Screen("Store");
            StoreMenuEventListner storeMenu = store.AddComponent<StoreMenuEventListner>();
            storeMenu.coinslbl = Label("Coins", store.transform);
            // Five store packages, each with its coin-amount label and price label, named
            // Package1Coins and Package1Price up to Package5.
            storeMenu.arrayOfCoins = new CoinsDetail[5];
            for (int i = 0; i < 5; i++)
                storeMenu.arrayOfCoins[i] = new CoinsDetail { PackageCoinslbl = Label("Package" + (i + 1) + "Coins", store.transform), packageAmountlbl = Label("Package" + (i + 1) + "Price", store.transform) };

            GameObject result = Screen("IAPResult");
            result.AddComponent<IAPResultHandler>().msg = Label("Message", result.transform);

            GameObject episode = Screen("NewEpisodeUnlocked");
            episode.AddComponent<NewEpisodeUnlocked>().lblEpisodeName = Label("EpisodeName", episode.transform);

            Screen("Background");

            GameObject buyCoin = Screen("LevelBuyCoin");
            // The tag is set on the screen prefab's root, so every copy instantiated from it
            // carries the same tag.
            buyCoin.tag = "LevelBuyCoin";
            buyCoin.AddComponent<LevelBuyCoinListener>().msgLabel = Label("Message", buyCoin.transform, "Buy more coins?");
            Screen("LevelOutOfCoins").AddComponent<LevelOutOfCoins>();
            Screen("LevelEnjoy").AddComponent<LevelEnjoyMenuEventListner>();
            Screen("NewVehicleUnlocked").AddComponent<NewVehicleUnlockedListner>();
        }
        #endregion

        #region scenes
        static void BuildMenus()
        {
            // Builds the menus scene: the menu manager with its two menus, the rotating car stand,
            // the episode carousel and the ads banner.
            MenuManager menuManager = Obj("MenuManager").AddComponent<MenuManager>();

            GameObject main = Obj("MainMenu");
            MainMenuEventListner mainMenu = main.AddComponent<MainMenuEventListner>();
            Transform m = main.transform;
            mainMenu.socialPanel = Obj("SocialPanel", m);
            mainMenu.SocialBtn = Sprite("SocialBtn", m, "share-up");
            mainMenu.SocialBtn.AddComponent<BoxCollider>();
            mainMenu.coinsLabel = Label("Coins", m);
            mainMenu.modeunlockPopup = Obj("ModeUnlockPopup", m);
            mainMenu.unlockAllBtn = Obj("UnlockAll", m);
            mainMenu.restoreBtn = Obj("Restore", m);
            mainMenu.FunlockSprite = Obj("FunLock", m);
            mainMenu.KidslockSprite = Obj("KidsLock", m);
            mainMenu.InvinciblelockSprite = Obj("InvincibleLock", m);
            mainMenu.FreelockSprite = Obj("FreeLock", m);
            // FreeSprite starts hidden, unlike the four lock sprites.
            mainMenu.FreeSprite = Obj("Free", m, false);

            // Level selection starts hidden and is registered second in menuManager.menus, after
            // the main menu.
            GameObject selection = Obj("LevelSelection", null, false);
            LevelSelectionMenuManager selectionMenu = selection.AddComponent<LevelSelectionMenuManager>();
            Transform s = selection.transform;
            selectionMenu.coinsLabel = Label("Coins", s);
            selectionMenu.dragPanel = Obj<UIScrollView>("DragPanel", s);
            selectionMenu.unlockAllBtn = Obj("UnlockAll", s);
            selectionMenu.panels = new GameObject[3];
            for (int p = 0; p < selectionMenu.panels.Length; p++)
                selectionMenu.panels[p] = Obj("Panel" + (p + 1), selectionMenu.dragPanel.transform);
            for (int level = 1; level <= UserPrefs.LEVELS; level++)
            {
                // Eight buttons per panel: (level - 1) / 8 puts levels 1 to 8 on panel 0, 9 to 16
                // on panel 1 and 17 on panel 2. With three panels this layout holds at most 24
                // levels.
                GameObject button = Sprite(level.ToString(), selectionMenu.panels[(level - 1) / 8].transform);
                button.tag = "btnLevel";
                button.AddComponent<UIButton>();
                // Each button is named by its level number and tagged btnLevel, and its Number
                // label both shows that number and is handed to the listener.
                button.AddComponent<LevelSelectionMenuListnerNew>().levelNumber = Label("Number", button.transform, level.ToString()).gameObject;
            }
            menuManager.menus = new[] { main, selection };

            GameObject stand = Obj("CarStand");
            stand.AddComponent<RotateCarStand>();
            MenuCarsArmorListener menuCar = Obj<MenuCarsArmorListener>("MenuCar", stand.transform);
            // The menu car gets the same hidden guard holder as the real cars.
            menuCar.guards = Guards(menuCar.transform);

            GameObject carousel = Obj("Carousel");
            carousel.tag = "CarouselMenu";
            CarouselEventListenerNew episodes = carousel.AddComponent<CarouselEventListenerNew>();
            episodes.lockOverlays = new GameObject[UserPrefs.EPISODES];
            // Overlay i covers episode i + 1 and is matched by index against
            // UserPrefs.episodeUnlockArray in updateOverlay.
            for (int i = 0; i < UserPrefs.EPISODES; i++) episodes.lockOverlays[i] = Obj("Episode" + (i + 1) + "Lock", carousel.transform);

            GameObject banner = Obj("AdsBanner");
            banner.AddComponent<RemoveBanner>().addMessage = Label("AdsMessage", banner.transform, "Ads keep the game free").gameObject;
        }

        /// <summary>
        /// Builds one arena: play-area limits, the camera with its countdown, HUD, controls,
        /// minimap, the manager with spawn points and level progression, a tutorial and, when lava
        /// is true, a lava object.
        /// </summary>
        static void BuildArena(bool lava)
        {
            GameObject common = Obj("CommonMethods");
            CommonMethods commonMethods = common.AddComponent<CommonMethods>();
            // The centre sits at the origin; inner radius 10 and outer radius 40 bound the ring
            // the spawn points use below, at radius 25.
            commonMethods.centerTransform = Point("Center", common.transform, 0f, 0f, 0f);
            commonMethods.minHeight = -10f;
            commonMethods.outerBoundaryDistanceFromCenter = 40f;
            commonMethods.innerBoundaryDistanceFromCenter = 10f;
            commonMethods.sightDistance = 30f;

            GameObject cameraObject = Obj("Main Camera");
            cameraObject.tag = "MainCamera";
            cameraObject.AddComponent<Camera>();
            cameraObject.AddComponent<AudioSource>();
            cameraObject.AddComponent<CameraController>();
            GameStartAnim startAnim = cameraObject.AddComponent<GameStartAnim>();
            // Both countdown labels are created and then hidden, so neither shows when the scene
            // opens.
            startAnim.gameObject321 = Label("321", cameraObject.transform, "3 2 1").gameObject;
            startAnim.gameObject321.SetActive(false);
            startAnim.gameObjectGO = Label("GO", cameraObject.transform, "GO!").gameObject;
            startAnim.gameObjectGO.SetActive(false);

            GameObject hud = BuildHud();
            GameObject controls = Obj("Controls");
            Obj("Joystick", controls.transform);

            GameObject map = Obj("Map");
            CameraObject minimap = map.AddComponent<CameraObject>();
            minimap.mesh = map.AddComponent<MeshRenderer>();
            minimap.playerindicator = Obj("PlayerMark", map.transform).transform;
            minimap.enemyIndicator = new Transform[CarSpawns];
            // One minimap mark per spawn slot, EnemyMark1 to EnemyMark8.
            for (int i = 0; i < CarSpawns; i++) minimap.enemyIndicator[i] = Obj("EnemyMark" + (i + 1), map.transform).transform;

            GameObject manager = Obj("Manager");
            ManagerOperations operations = manager.AddComponent<ManagerOperations>();
            manager.AddComponent<AudioSource>();
            operations.HUD = hud;
            operations.CNCControls = controls;
            operations.Map = map;
            operations.sceneType = SceneType.CarDerby;
            // The per-level table built by Progression goes to the ProgressionManager on the
            // manager object.
            operations.GetComponent<ProgressionManager>().levelProgression = Progression();
            CarAccounts cars = operations.GetComponent<CarAccounts>();
            cars.carPrefabs = carPrefabs;
            cars.carPrefabsReskinned = carPrefabsReskinned;
            cars.fireComplex = Obj<ParticleSystem>("FireComplex", manager.transform, false).gameObject;
            PersonAccounts persons = operations.GetComponent<PersonAccounts>();
            persons.playerPrefab = playerPrefab;
            persons.enemyPrefab = enemyPrefab;
            cars.carSpawningTransforms = new Transform[CarSpawns];
            persons.personSpawningTransforms = new Transform[CarSpawns];
            for (int i = 0; i < CarSpawns; i++)
            {
                // Round the ring, each car facing along it, its driver's spot 5 m off the left door.
                float angle = i * 360f / CarSpawns;
                Vector3 position = Quaternion.Euler(0f, angle, 0f) * new Vector3(0f, 0f, 25f);
                // Worked for i = 2: angle 90 turns (0, 0, 25) into about (25, 0, 0), and the yaw
                // of 180 points the car along -z, which is the ring's tangent there.
                cars.carSpawningTransforms[i] = Point("CarSpawn" + (i + 1), manager.transform, position.x, 0f, position.z, angle + 90f);
                // Same car, i = 2: local (-5, 0, 0.3) under yaw 180 lands near (30, 0, -0.3), so
                // the person starts outside the ring. The person's yaw of 270 turns it to face -x,
                // back toward the car. The manager stays at the origin, so these world coordinates
                // can be reused as its children's local ones.
                Vector3 door = cars.carSpawningTransforms[i].TransformPoint(new Vector3(-5f, 0f, 0.3f));
                persons.personSpawningTransforms[i] = Point("PersonSpawn" + (i + 1), manager.transform, door.x, 0f, door.z, angle + 180f);
            }

            GameObject tutorial = Obj("Tutorial");
            tutorial.AddComponent<Tutorial>();
            // The tutorial panel and its text start hidden.
            Label("Text", Obj("TutorialPanel", tutorial.transform, false).transform);

            if (lava)
            {
                GameObject lavaObject = Obj("Lava");
                lavaObject.AddComponent<MeshRenderer>();
                lavaObject.AddComponent<LavaLive>();
            }
        }

        // Eighteen levels: more enemies, tougher cars and keener attacks as they go.
        static LevelProgression[] Progression()
        {
            // Worked values: i = 0 gives 1 enemy, enemy health 45, 3 cars and attack mode 0.5; i =
            // 4 gives 2 enemies, 65 and 0.58; i = 17 gives 5 enemies, 130, 7 cars and about 0.84.
            // Seven cars still fit the eight spawn slots.
            LevelProgression[] levels = new LevelProgression[UserPrefs.LEVELS];
            for (int i = 0; i < levels.Length; i++)
            {
                int enemies = 1 + i / 4;
                levels[i] = new LevelProgression
                {
                    playerCarHealth = 100f,
                    enemyCarHealth = 45f + 5f * i,
                    noOfEnemies = enemies,
                    totalNumOfCars = enemies + 2,
                    noOfPlayerRespawns = 2,
                    attackModeProbability = 0.5f + 0.02f * i,
                    attactPlayerProbability = 0.5f
                };
            }
            return levels;
        }

        static GameObject BuildHud()
        {
            // Builds the HUD and its listener. The driven vehicle and its manager are created at
            // the scene root, not under the HUD.
            GameObject hud = Obj("HUD");
            HUDMenuEventListner h = hud.AddComponent<HUDMenuEventListner>();
            Transform t = hud.transform;
            h.Manager = Obj<NewCarManager>("NewCarManager", t);

            GameObject vehicle = Obj("EVPVehicle");
            vehicle.AddComponent<Rigidbody>();
            h.target = vehicle.AddComponent<EVP.VehicleController>();
            vehicle.AddComponent<EVP.VehicleAudio>();
            vehicle.AddComponent<EVP.VehicleVisuals>();
            vehicle.AddComponent<WheelControllerGenericNew>();
            h.vm = Obj<EVP.VehicleManager>("EVPVehicleManager", null);
            h.vm.cameraController = Obj<EVP.VehicleCameraController>("EVPCamera", h.vm.transform);

            GameObject driving = Obj("DrivingControls", t);
            // The driving controls are the only switchable object; their button and pedal children
            // are listed as the old and new control sets.
            h.switchableObjects = new[] { driving };
            Transform d = driving.transform;
            GameObject buttons = Obj("Buttons", d);
            Obj("Accelerate", buttons.transform);
            Obj("Brake", buttons.transform);
            h.OldControls = new[] { buttons };
            h.NewControls = new[] { Obj("Pedals", d) };
            h.leftSteerBtn = Obj("Left", d);
            h.rightSteerBtn = Obj("Right", d);
            h.steeringWheel = Obj<SteeringWheel>("SteeringWheel", d);
            h.respawnButton = Obj("Respawn", t, false);
            h.sitButton = Sprite("SitButton", t);
            h.sitButton.AddComponent<UIButton>();
            h.sitButton.AddComponent<Animator>();

            h.healthBar = Obj<UISprite>("HealthFill", Obj("Health", t).transform);
            h.armorBar = Obj<UISprite>("ArmorFill", Obj("Armor", t).transform);
            h.msgPanel = Obj<UIWidget>("Messages", t);
            h.MinusXPLbl = Label("MinusXP", h.msgPanel.transform);
            h.PlusXPLbl = Label("PlusXP", h.msgPanel.transform);
            h.speedometer = Obj("Speedometer", t);
            Transform dial = h.speedometer.transform;
            h.rpmSprite = Obj<UISprite>("RpmDial", dial);
            h.timerLabel = Label("Timer", t);
            h.speedLabel = Label("Speed", dial);
            h.gearLabel = Label("Gear", dial);
            h.rpmLabel = Label("Rpm", dial);

            h.btnFwdDrive = Obj("FwdDrive", t);
            h.btnRwdDrive = Obj("RwdDrive", t);
            h.btnleftIndiOn = Obj("LeftIndicatorOn", t);
            h.btnleftIndiOff = Obj("LeftIndicatorOff", t);
            h.btnrightIndiOn = Obj("RightIndicatorOn", t);
            h.btnrightIndiOff = Obj("RightIndicatorOff", t);
            h.btnseatBeltOn = Obj("SeatBeltOn", t);
            h.btnseatBeltOff = Obj("SeatBeltOff", t);
            h.sportsModeOnBtn = Obj("SportsModeOn", t);
            h.sportsModeOffBtn = Obj("SportsModeOff", t);
            h.btnengineOn = Obj("EngineOn", t);
            h.btnengineOff = Obj("EngineOff", t);
            // Only the four "off" buttons get a TweenScale.
            foreach (GameObject tweened in new[] { h.btnleftIndiOff, h.btnrightIndiOff, h.btnseatBeltOff, h.btnengineOff }) tweened.AddComponent<TweenScale>();
            h.horn = Obj("Horn", t);
            // Light states are listed in the order off, low, high.
            h.lights = new[] { Obj("LightsOff", t), Obj("LightsLow", t), Obj("LightsHigh", t) };
            h.btnwiperOn = Obj("WiperOn", t);
            h.btnwiperOff = Obj("WiperOff", t);
            h.btnhazardOn = Obj("HazardOn", t);
            h.btnhazardOff = Obj("HazardOff", t);
            h.beltOn = Obj("BeltOn", t);
            h.beltOff = Obj("BeltOff", t);

            // Both tutorial containers start hidden; inside the first, the show buttons are active
            // and the close button is hidden.
            h.TutorialContainer = Obj<UIWidget>("TutorialContainer", t, false);
            h.TutorialContainer2 = Obj<UIWidget>("TutorialContainer2", t, false);
            h.TutorialLabels = new[] { Label("TutorialText1", h.TutorialContainer.transform), Label("TutorialText2", h.TutorialContainer.transform) };
            h.ShowTutorialButtons = Obj("TutorialButtons", h.TutorialContainer.transform);
            h.CloseTutorialButton = Obj("TutorialClose", h.TutorialContainer.transform, false);
            return hud;
        }
        #endregion
    }
}
