using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using CarDerby2017;
using CnControls;
using UnityEngine;

namespace Example
{
    // Plays the game from standard input, one command a line (README.md lists them).
    public static class Program
    {
        public static void Main()
        {
            // Before the loop, so the first command already finds the menus scene loaded.
            Commands.Start();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                // The echo pairs each result in the output with the command that gave it.
                Console.WriteLine("> " + line);
                try
                {
                    // Write rather than WriteLine: most commands return "", and Show's text
                    // already ends in a newline.
                    Console.Write(Commands.Run(line));
                }
                catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
                {
                    // A missing word gives IndexOutOfRangeException, a bad number FormatException,
                    // and an unknown name or key ArgumentException; these print as "? message" and
                    // the loop goes on, while any other exception ends Main.
                    Console.WriteLine("? " + e.Message);
                }
            }
        }
    }

    /// <summary>
    /// Each public method here is one command or a helper of one; all of them act on the game as it
    /// currently runs, with no state of their own.
    /// </summary>
    public static class Commands
    {
        // The game starts as Unity starts it: the first scene of the build, the menus.
        public static void Start()
        {
            Scenes.Register();
            Host.LoadScene("MenusScene");
        }

        /// <summary>
        /// Words are split on spaces with empty entries dropped, so "tap  Pause   OnClick" gives
        /// three words; a blank line or one starting with # returns "" without running anything.
        /// </summary>
        public static string Run(string line)
        {
            string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) return "";
            switch (words[0])
            {
                case "wait":
                    // Host.Run turns seconds into rounded 0.02 s frames: "wait 1" runs 50 frames,
                    // and "wait 0.01" rounds 0.5 to 0 and runs none.
                    Host.Run(Number(words[1]));
                    break;
                case "tap":
                    Tap(words[1], words[2], words.Length > 3 ? string.Join(" ", words.Skip(3)) : null);
                    break;
                case "key":
                    // The key name is matched ignoring case, and any third word other than "down"
                    // releases the key.
                    Host.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true), words[2] == "down");
                    break;
                case "stick":
                    // SetAxis clamps each value to [-1, 1]; an axis left at 0 falls back to the
                    // keyboard's axis in CnInputManager.GetAxis.
                    CnInputManager.SetAxis("Horizontal", Number(words[1]));
                    CnInputManager.SetAxis("Vertical", Number(words[2]));
                    break;
                case "tilt":
                    Host.Tilt(Number(words[1]));
                    break;
                case "hit":
                    Host.Collide(Body(words[1]), Body(words[2]), Number(words[3]));
                    break;
                case "open":
                    // Only prefabs under the MenusNew resource folder can be opened; when none is
                    // found, the throw expression turns the null into an ArgumentException.
                    UnityEngine.Object.Instantiate(Resources.Load("MenusNew/" + words[1]) ?? throw new ArgumentException("no screen " + words[1]));
                    break;
                case "show":
                    return Show();
                default:
                    throw new ArgumentException("unknown command " + words[0]);
            }
            return "";
        }

        /// <summary>
        /// The invariant culture makes "0.5" parse the same way on any machine locale.
        /// </summary>
        static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

        // A tap on a button wired to the method: the message goes to the active object of that name.
        public static void Tap(string objectName, string method, string argument = null)
        {
            // Host.Objects lists objects in the order they were created, so LastOrDefault takes
            // the newest match; "Pause" also finds an instantiated "Pause(Clone)".
            GameObject target = Host.Objects.LastOrDefault(go => go.activeInHierarchy && (go.name == objectName || go.name == objectName + "(Clone)"));
            if (target == null) throw new ArgumentException("no active object " + objectName);
            // Candidates come from every MonoBehaviour on the object, and the first one that can
            // take the argument decides what is sent.
            foreach (MethodInfo handler in target.GetComponents<MonoBehaviour>().SelectMany(c => Handlers(c.GetType(), method)))
            {
                ParameterInfo[] parameters = handler.GetParameters();
                if (parameters.Length == 0)
                {
                    // A handler with no parameter takes the message, and any argument given is
                    // dropped.
                    target.SendMessage(method);
                    return;
                }
                object value = Argument(argument, parameters[0].ParameterType);
                // A handler whose parameter type cannot hold the text is skipped, and the next
                // candidate is tried; with no argument, the default that Argument gives (null or
                // zero) is sent.
                if (value != null || argument == null)
                {
                    target.SendMessage(method, value);
                    return;
                }
            }
            // Reached when no candidate exists, or none accepts the argument.
            throw new ArgumentException(objectName + " has no " + method + (argument == null ? "" : " taking " + argument));
        }

        /// <summary>
        /// Walks from the component's type up to MonoBehaviour, without including it, so private
        /// and inherited handlers count. Only methods with at most one parameter are kept, since
        /// SendMessage passes at most one value.
        /// </summary>
        static IEnumerable<MethodInfo> Handlers(Type type, string method)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == method && m.GetParameters().Length <= 1) yield return m;
        }

        // The argument as the handler takes it, or null when it cannot be.
        static object Argument(string text, Type type)
        {
            // With no text, a value type gets its default (0, false, an enum's zero value), and a
            // reference type gets null.
            if (text == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            // The enum name must match exactly, case included: "Busy" parses, while "busy" gives
            // null.
            if (type.IsEnum) return Enum.IsDefined(type, text) ? Enum.Parse(type, text) : null;
            if (type == typeof(string)) return text;
            if (type == typeof(Vector2))
            {
                string[] xy = text.Split(',');
                // "3,4" gives (3, 4) and "3" gives (3, 0); a part that is not a number throws
                // FormatException instead of returning null.
                return new Vector2(Number(xy[0]), xy.Length > 1 ? Number(xy[1]) : 0f);
            }
            // Covers int, bool and other convertible types ("12", "true"); a failure gives null,
            // so Tap can try another handler.
            try { return Convert.ChangeType(text, type, CultureInfo.InvariantCulture); }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException) { return null; }
        }

        // car0, car1, ... as CarAccounts lists them; player; enemy0, enemy1, ...
        public static GameObject Body(string name)
        {
            ManagerOperations manager = ManagerOperations.instance;
            // Outside a level, such as in the menus, there is no manager.
            if (manager == null) throw new ArgumentException("no level is playing");
            Component body = null;
            // "car2" reads cars[2] and "enemy1" reads enemies[1]; an index past the end throws
            // IndexOutOfRangeException, and a suffix that is not a number throws FormatException.
            if (name == "player") body = manager.personAccounts.player;
            else if (name.StartsWith("car")) body = manager.carAccounts.cars[int.Parse(name.Substring(3))].carController;
            else if (name.StartsWith("enemy")) body = manager.personAccounts.enemies[int.Parse(name.Substring(5))]?.personController;
            // Also covers an unknown name, an empty enemy slot and a missing controller.
            if (body == null) throw new ArgumentException(name + " is not there");
            return body.gameObject;
        }

        public static string Show()
        {
            StringBuilder text = new StringBuilder();
            GameManager game = SingeltonBase<GameManager>.Instance;
            text.AppendLine("scene " + Application.loadedLevelName + " | state " + game.GetCurrentGameState() + " (previous " + game.GetPreviousGameState() + ")"
                + " | coins " + UserPrefs.totalCoins + " | episode " + UserPrefs.currentEpisode + " level " + UserPrefs.currentLevel
                + " | levels open " + string.Join(",", UserPrefs.unlockLevelsArrays));
            // Popups are active root objects made by Instantiate, but cars and persons are also
            // spawned as clones, so they are left out.
            IEnumerable<GameObject> popups = Host.Objects.Where(go => go.activeInHierarchy && go.transform.parent == null && go.name.EndsWith("(Clone)")
                && !go.CompareTag("Car") && go.GetComponent<PersonController>() == null);
            text.AppendLine("popups: " + string.Join(", ", popups.Select(go => go.name)));
            // Includes labels on child objects, but only active and enabled ones.
            IEnumerable<UILabel> labels = Host.Objects.SelectMany(go => go.GetComponents<UILabel>()).Where(l => l.isActiveAndEnabled);
            text.AppendLine("labels: " + string.Join("; ", labels.Select(l => l.name + " \"" + l.text + "\"")));
            ManagerOperations manager = ManagerOperations.instance;
            // In the menus, output stops after the labels line.
            if (manager == null) return text.ToString();
            for (int i = 0; i < manager.carAccounts.cars.Length; i++)
            {
                CarStatus car = manager.carAccounts.cars[i];
                // Armor ratio 0.35 prints as "35%"; a position is shown only for a car that is
                // alive.
                text.AppendLine("car" + i + " health " + car.carHealth.currHealth.ToString("0") + "/" + car.carHealth.maxHealth.ToString("0")
                    + " armor " + (car.carHealth.GetArmorRatio() * 100f).ToString("0") + "% driver " + Driver(car) + (car.IsAlive() ? " alive" + Place(car.carController.transform) : " wrecked"));
            }
            PersonController player = manager.personAccounts.player;
            if (player != null) text.AppendLine("player " + player.personMode + Place(player.transform));
            for (int i = 0; i < manager.personAccounts.enemies.Length; i++)
            {
                PersonStatus enemy = manager.personAccounts.enemies[i];
                // Dead or empty slots are skipped, but the printed indices still match Body's
                // enemyN.
                if (enemy != null && enemy.IsAlive()) text.AppendLine("enemy" + i + " " + enemy.personController.personMode);
            }
            return text.ToString();
        }

        static string Place(Transform t)
        {
            // Shows only the ground plane (x, z) and the yaw: position (2.5, 0, -3) with yaw 90
            // gives " at (2.5, -3.0) heading 90".
            return " at (" + t.position.x.ToString("0.0") + ", " + t.position.z.ToString("0.0") + ") heading " + t.eulerAngles.y.ToString("0");
        }

        /// <summary>
        /// An enemy is named by its index in enemies, as Body expects; if no enemy matches,
        /// FindIndex gives -1 and this returns "enemy-1".
        /// </summary>
        static string Driver(CarStatus car)
        {
            if (!car.occupied || car.occupyingPersonStatus == null) return "none";
            if (car.occupyingPersonStatus.isPlayer) return "player";
            PersonStatus[] enemies = ManagerOperations.instance.personAccounts.enemies;
            int index = Array.FindIndex(enemies, e => e != null && e.IsThisPerson(car.occupyingPersonStatus));
            return "enemy" + index;
        }
    }
}
