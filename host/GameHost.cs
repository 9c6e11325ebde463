// The start: the host's part and no more. It points the saved data at a folder of its own, tells the
// engine stand-in which root components each scene holds and the game's layers, loads the boot scene,
// runs frames at a fixed step and reads typed commands, one a line:
//   wait SECONDS              runs frames for that long
//   click TYPE.METHOD [ARGS]  calls that method on the first active object of that type (TYPE[N] picks
//                             another), or the type's static method of that name; TYPE.FIELD.METHOD
//                             calls it on the object that field holds (what an animation event calls).
//                             TYPE is one of the game's three parts, not a stand-in; no property accessors
//   screen                    prints each active panel and the texts it shows
//   touch X Y | touch up      puts a finger on the screen at pixel (X, Y) or moves it there; lifts it
//   quit
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class GameHost
{
    /// <summary>The length of one frame, in seconds.</summary>
    public const float FrameStep = 1f / 30f;

    public const string BootScene = "Main";

    private static readonly Assembly[] gameAssemblies =
    {
        typeof(Testing).Assembly, typeof(GameControl).Assembly, typeof(Global).Assembly
    };

    /// <summary>Defines the scenes and layers, loads the boot scene and runs its first frame.</summary>
    public static void Boot(string saveFolder)
    {
        StandIn.Reset();
        Application.persistentDataPath = saveFolder;
        DefineScenes();
        // The game's layers, from layer 8 on (CameraLayer numbers them so).
        StandIn.DefineLayers("Ground", "Player", "PlayerDodge", "Enemy", "Bullet", "Obstacle", "Item", "Build");
        SceneManager.LoadScene(BootScene);
        StandIn.Step(FrameStep);
    }

    private static void DefineScenes()
    {
        // The boot scene: the UI root with the managers that set their own instance in Awake, then the
        // start object with the object the SDK sends its messages to, then the game's driver with the pools,
        // which the menus fill before a level loads.
        StandIn.DefineScene(BootScene,
            new SceneRoot(typeof(UIScene),
                typeof(CaptainSkillManager), typeof(LevelDataManager), typeof(RoleDataManager), typeof(EquipManager),
                typeof(ShopManager), typeof(TeachManager), typeof(LoginRewardManager), typeof(DayTaskManager),
                typeof(RedPacketManager), typeof(StrengthManager), typeof(PayManager), typeof(VipManager),
                typeof(FindTreasureManager), typeof(TreasureManager), typeof(GameResurrectManager),
                typeof(StoryDialogManager), typeof(GenreManager), typeof(LoadingWordManager),
                typeof(AldeniaController), typeof(GeneralControl), typeof(BePopRole), typeof(BeReliveControl),
                typeof(BeShowCostConfirm), typeof(RandomControl), typeof(ShowBtUI), typeof(ShowGiftsBox),
                typeof(ShowLoginVIP), typeof(ShowRedBacket), typeof(TryPushControl)),
            new SceneRoot(typeof(Testing), typeof(SDKBaseLink)),
            new SceneRoot(typeof(GameControl), typeof(PoolManager)));
        // The menus' 3-D scene: the model loader first, since the level items load their role models as they wake.
        // The level map's turning controller is on the map itself (UIModelSceneManager's levelModelTF).
        StandIn.DefineScene("UIModelScene", typeof(UIModelLoadHelp), typeof(UIModelCreator), typeof(UIModelSceneManager));
        // The level scene: the ground manager with its road plan, the track factory with its one road material.
        StandIn.DefineScene("Game", new SceneRoot(typeof(PlayerControl)), new SceneRoot(typeof(EnemyManager)),
            new SceneRoot(typeof(PathManager)), new SceneRoot(typeof(Effect2DManager)), new SceneRoot(typeof(CameraFollow)),
            new SceneRoot(typeof(CameraAnimation)), new SceneRoot(typeof(TrackMaterialFactory), typeof(TrackMaterial)),
            new SceneRoot(typeof(TrackChunkBehaviorPool)), new SceneRoot(typeof(CurvedShaderManager)),
            new SceneRoot(typeof(GroundManager), typeof(MapRandom)));
    }

    /// <summary>Runs one typed command; false once the command is quit.</summary>
    public static bool Execute(string line, TextWriter output)
    {
        string[] words = (line ?? "").Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        switch (words[0])
        {
            case "quit":
                return false;
            case "wait":
                float seconds;
                if (words.Length < 2 || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                {
                    output.WriteLine("usage: wait SECONDS");
                    return true;
                }
                StandIn.Run(seconds, FrameStep);
                return true;
            case "click":
                if (words.Length < 2)
                {
                    output.WriteLine("usage: click TYPE.METHOD [ARGS]");
                    return true;
                }
                Click(words[1], words.Skip(2).ToArray(), output);
                return true;
            case "screen":
                PrintScreen(output);
                return true;
            case "touch":
                float x, y;
                if (words.Length == 2 && words[1] == "up")
                    Input.LiftFinger();
                else if (words.Length == 3 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
                    && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
                    Input.SetFinger(new Vector2(x, y));
                else
                    output.WriteLine("usage: touch X Y | touch up");
                return true;
            default:
                output.WriteLine("unknown command: " + words[0] + " (wait, click, screen, touch, quit)");
                return true;
        }
    }

    private static Type FindType(string name)
    {
        foreach (Assembly a in gameAssemblies)
        {
            Type t = a.GetTypes().FirstOrDefault(x => x.Name == name);
            if (t != null) return t;
        }
        return null;
    }

    /// <summary>
    /// What a button or an animation event wired in the scene would do: the method on the object, or the
    /// type's static method. Words between the type and the method name are fields followed from the
    /// object to the one the call is wired to (TYPE.FIELD.METHOD).
    /// </summary>
    private static void Click(string target, string[] args, TextWriter output)
    {
        string[] path = target.Split('.');
        if (path.Length < 2)
        {
            output.WriteLine("usage: click TYPE.METHOD [ARGS]");
            return;
        }
        string typeName = path[0], methodName = path[path.Length - 1];
        int index = 0;
        int bracket = typeName.IndexOf('[');
        if (bracket > 0)
        {
            index = int.Parse(typeName.Substring(bracket + 1).TrimEnd(']'), CultureInfo.InvariantCulture);
            typeName = typeName.Substring(0, bracket);
        }
        Type type = FindType(typeName);
        if (type == null)
        {
            output.WriteLine("no type " + typeName);
            return;
        }
        MethodInfo method = path.Length == 2 ? FindMethod(type, methodName, args.Length) : null;
        object instance = null;
        if (method == null || !method.IsStatic)
        {
            UnityEngine.Object[] found = UnityEngine.Object.FindObjectsOfType(type);
            if (index >= found.Length)
            {
                output.WriteLine("no active " + typeName + (index > 0 ? "[" + index + "]" : ""));
                return;
            }
            instance = found[index];
            for (int i = 1; i < path.Length - 1 && instance != null; i++)
            {
                instance = instance.GetType().GetField(path[i], BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(instance);
            }
            if (instance == null || (instance is UnityEngine.Object o && o == null))
            {
                output.WriteLine("no " + target.Substring(0, target.LastIndexOf('.')));
                return;
            }
            method = FindMethod(instance.GetType(), methodName, args.Length);
            if (method == null && path.Length > 2 && instance is Component held)
            {
                // An animation event calls the method on any script of the animator's object.
                instance = held.GetComponents<MonoBehaviour>().FirstOrDefault(c => FindMethod(c.GetType(), methodName, args.Length) != null) ?? instance;
                method = FindMethod(instance.GetType(), methodName, args.Length);
            }
        }
        if (method == null)
        {
            output.WriteLine("no method " + target + " taking " + args.Length + " argument(s)");
            return;
        }
        ParameterInfo[] ps = method.GetParameters();
        object[] values = new object[ps.Length];
        for (int i = 0; i < ps.Length; i++) values[i] = i < args.Length ? Convert(args[i], ps[i].ParameterType) : ps[i].DefaultValue;
        try
        {
            method.Invoke(method.IsStatic ? null : instance, values);
        }
        catch (TargetInvocationException e)
        {
            Debug.LogException(e.InnerException ?? e);
        }
    }

    private static MethodInfo FindMethod(Type type, string name, int argCount)
    {
        return type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy)
            .FirstOrDefault(m => !m.IsSpecialName && m.Name == name && m.GetParameters().Count(p => !p.IsOptional) <= argCount && m.GetParameters().Length >= argCount);
    }

    private static object Convert(string text, Type type)
    {
        if (type == typeof(string)) return text;
        if (type.IsEnum) return Enum.Parse(type, text);
        return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    /// <summary>Each active panel, and the texts it shows; the tip panels only while they show a tip.</summary>
    public static void PrintScreen(TextWriter output)
    {
        foreach (MonoBehaviour panel in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
        {
            bool tips = !IsPanel(panel);
            if (tips && !panel.GetType().Name.EndsWith("Panel")) continue;
            Text[] texts = panel.GetComponentsInChildren<Text>().Where(text => text.text.Length > 0).ToArray();
            if (tips && texts.Length == 0) continue;
            output.WriteLine(panel.GetType().Name);
            foreach (Text text in texts) output.WriteLine("  " + text.name + ": " + text.text.Replace("\n", " "));
        }
    }

    /// <summary>The panels UPanelManager opens.</summary>
    private static bool IsPanel(MonoBehaviour mb)
    {
        for (Type t = mb.GetType(); t != null; t = t.BaseType)
        {
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(UPanelBase<>)) return true;
        }
        return false;
    }
}
