// The start: does the engine's part and no more. It sets persistentDataPath, loads the first level, drives the
// engine stand-in's frame loop, prints each scene change, each dialog's text and each request to and answer from the
// server, and reads typed commands, one a line, for what a player's touch does:
//   <object> <function>   a button: sends its function name to its target, e.g. "SceneTitle StartCallBack"
//   <object> <function> <value>   the same with a value: a scene name, a number or a word
//                         <object> is a name, a path from a root (Main/SceneManager/...), or <name>#<n>: the n-th
//                         active object of that name or path (1-based, in the engine's order of objects)
//   touch                 a touch on the screen (to go on): pressed for a frame, released the next
//   type <object> <text>  types text into the input field whose label is that object, as NGUI's UIInput does
//   wait [frames]         runs frames (30 when not given)
//   quit
// Run: dotnet run --project Player -- [--data DIR] [--server]   (--server runs stubs/GameServer in this process)
using System;
using System.IO;
using UnityEngine;

public static class Player
{
    public static TextWriter Out = Console.Out;

    static SceneManager s_SceneManager;
    static e_Scene s_Scene = e_Scene.SceneNone;
    static string s_Dialog;

    public static void Main(string[] args)
    {
        int i = Array.IndexOf(args, "--data");
        string data = Path.GetFullPath(i >= 0 && i + 1 < args.Length ? args[i + 1] : Path.Combine(Path.GetTempPath(), "player"));
        Microsoft.AspNetCore.Builder.WebApplication server = null;
        if (Array.IndexOf(args, "--server") >= 0)
        {
            server = GameServer.Program.Create(8787, Path.Combine(data, "server"));
            server.StartAsync().Wait();
        }
        Start(Path.Combine(data, "game"));
        string line;
        while (!EngineLoop.QuitRequested && (line = Console.ReadLine()) != null)
        {
            Command(line.Trim());
        }
        if (server != null)
        {
            server.StopAsync().Wait();
        }
    }

    // The engine's start: the first level, its first frame (Awake, Start), then the scene change of Main.Start.
    public static void Start(string persistentDataPath)
    {
        s_Scene = e_Scene.SceneNone;
        s_Dialog = null;
        Directory.CreateDirectory(persistentDataPath);
        Application.persistentDataPath = persistentDataPath;
        Application.levelLoader = LoadLevel;
        Resources.sceneScript = typeof(SceneBase).IsAssignableFrom;
        Layout.Apply();
        WWW.completed = w => Out.WriteLine("request: " + w.url + "\nanswer: " + (w.error ?? (w.text.StartsWith("{") ? Shorten(w.text) : w.bytes.Length + " bytes")));

        GameObject root = new GameObject("Main");
        root.active = false;
        root.AddComponent<Main>();
        GameObject manager = Make(root, "SceneManager", typeof(SceneManager), typeof(NGUISceneInfo));
        Make(manager, "SceneObjectLayer/UICamera/Anchor/UIEvent/SellController", typeof(NGUISellController));
        Make(manager, "SceneObjectLayer/UICamera/Anchor/UIEvent/StrongController", typeof(NGUISellController));
        // The shared box list: its manager (a clipped, draggable panel) and its grid, whose rows go under Contents.
        GameObject boxList = Make(manager, "SceneObjectLayer/UICamera/Anchor/UIEvent/BoxListManager", typeof(UIPanel), typeof(UIDraggablePanel), typeof(NGUIListManager));
        GameObject boxGrid = Make(boxList, "Grid", typeof(UIGrid), typeof(NGUIBoxListBase));
        Make(boxGrid, "Contents");
        Make(manager, "SceneOverLayer/UICamera/Anchor/UIEvent/MiniLoadingWindow", typeof(NGUILoadingMiniWindow));
        Make(manager, "SceneLayout/UICamera/Anchor/UIEvent/ShortCut");
        GameObject userInfo = Make(manager, "SceneUserInfo", typeof(SceneUserInfo));
        // The header's icon parent and caption labels: its Awake finds them at these paths (the art leaves them unlinked).
        SceneUserInfo header = userInfo.GetComponent<SceneUserInfo>();
        header.m_PlayerIcon = Make(userInfo, "playerIcon");
        header.m_labelRank = Label(userInfo, "UserRankFont");
        header.m_labelAP = Label(userInfo, "TextField/ActionPointFont");
        header.m_labelStamina = Label(userInfo, "TextField/StaminaFont");
        header.m_labelCoin = Label(userInfo, "TextField/MonsterStoneFont");
        header.m_labelRupy = Label(userInfo, "TextField/RupyFont");
        header.m_labelFriendPt = Label(userInfo, "TextField/FriendPoint");
        // The header the manager links in the inspector is the SceneUserInfo object under it.
        manager.GetComponent<SceneManager>().m_SceneUserInfo = header;
        // The box list the manager links is that one (the screens reach the grid through the list manager).
        manager.GetComponent<SceneManager>().m_MonsterBoxManager = boxList.transform;
        manager.GetComponent<SceneManager>().m_BoxListGrid = boxGrid.GetComponent<NGUIBoxListBase>();
        boxList.GetComponent<NGUIListManager>().M_Grid = boxGrid.transform;
        boxGrid.GetComponent<NGUIBoxListBase>().M_ListFoundation = boxList.transform;
        Make(root, "SocialHelper", typeof(SocialHelper));
        // The project's settings object of the first level (SingleObject<ProjectData>), with its inspector rates.
        GameObject project = Make(root, "ProjectData", typeof(ProjectData));
        Make(null, "CameraMain", typeof(Camera));
        UnityEngine.Object.FillPlaceholders(root);
        Resources.placeholderLayout(project);
        Resources.placeholderLayout(manager);
        root.active = true;
        s_SceneManager = manager.GetComponent<SceneManager>();
        // The objects of the first level that the phone's native side messages by name (GameConnect sign-in, GCM push);
        // the plug-ins aren't there, their answers are typed commands to these objects.
        Make(null, "GameConnectEventListener", typeof(GameConnectEventListener));
        Make(null, "GCMEventListener", typeof(GCMEventListener));

        // Main.Start stops at the purchase check (no Google Play key ships); the start goes on behind it.
        Run(1);
        s_SceneManager.OnSceneChangeCallBack(e_Scene.SceneLogo);
    }

    // A level loaded by name: its scene is missing art, a blank placeholder carrying the scene script of that name.
    static void LoadLevel(string name)
    {
        GameObject prefab = Resources.Load("Levels/" + name) as GameObject;
        SceneBase scene = prefab.GetComponent(name) as SceneBase;
        if (scene != null)
        {
            scene.m_Scene = (e_Scene)Enum.Parse(typeof(e_Scene), name);
        }
        UnityEngine.Object.Instantiate(prefab).name = name;
    }

    // An object at a path under parent (made along the way), holding the given components.
    public static GameObject Make(GameObject parent, string path, params Type[] components)
    {
        Transform at = parent == null ? null : parent.transform;
        foreach (string part in path.Split('/'))
        {
            Transform next = at == null ? null : at.Find(part);
            if (next == null)
            {
                next = new GameObject(part).transform;
                next.parent = at;
            }
            at = next;
        }
        foreach (Type type in components)
        {
            at.gameObject.AddComponent(type);
        }
        return at.gameObject;
    }

    static UILabel Label(GameObject userInfo, string path)
    {
        return Make(userInfo, "UICamera/Anchor/UIEvent/UserInfo/" + path, typeof(UILabel)).GetComponent<UILabel>();
    }

    public static void Command(string line)
    {
        string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        if (words[0] == "wait")
        {
            Run(words.Length > 1 ? int.Parse(words[1]) : 30);
        }
        else if (words[0] == "type" && words.Length >= 2 && Find(words[1]) != null)
        {
            string[] typed = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            Find(words[1]).GetComponent<UILabel>().text = typed.Length > 2 ? typed[2] : string.Empty;
        }
        else if (words[0] == "touch")
        {
            Input.Press();
            Run(2);
        }
        else if (words[0] == "quit")
        {
            Application.Quit();
        }
        else if (words.Length == 2 && Find(words[0]) != null)
        {
            Find(words[0]).SendMessage(words[1]);
        }
        else if (words.Length == 3 && Find(words[0]) != null)
        {
            Find(words[0]).SendMessage(words[1], Argument(words[2]));
        }
        else
        {
            Out.WriteLine("no such button: " + line);
        }
    }

    // An object by name or path, or <name>#<n>: the n-th active object of that name or path.
    static GameObject Find(string name)
    {
        int hash = name.LastIndexOf('#');
        int n;
        if (hash < 0 || !int.TryParse(name.Substring(hash + 1), out n))
        {
            return GameObject.Find(name);
        }
        string wanted = name.Substring(0, hash);
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType(typeof(Transform)))
        {
            if ((t.name == wanted || PathOf(t) == wanted) && --n == 0)
            {
                return t.gameObject;
            }
        }
        return null;
    }

    static string PathOf(Transform t)
    {
        return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }

    // A message's value: a scene name as e_Scene, a number as int, else the word itself.
    static object Argument(string word)
    {
        int number;
        if (Enum.IsDefined(typeof(e_Scene), word))
        {
            return Enum.Parse(typeof(e_Scene), word);
        }
        return int.TryParse(word, out number) ? (object)number : word;
    }

    public static void Run(int frames)
    {
        for (int i = 0; i < frames && !EngineLoop.QuitRequested; i++)
        {
            EngineLoop.Frame();
            if (s_SceneManager != null && s_SceneManager.m_PlayScene != s_Scene)
            {
                s_Scene = s_SceneManager.m_PlayScene;
                Out.WriteLine("scene: " + s_Scene);
            }
            // The dialog window's text, when it opens or its text changes (the label its pivot picks, as Initialize does).
            NGUIPopUpWindow dialog = s_SceneManager == null ? null : s_SceneManager.m_DialogWindow;
            string shown = dialog == null || !dialog.gameObject.active ? null
                : (dialog.m_subHead.text + " | " + (dialog.m_text.pivot == UIWidget.Pivot.Center ? dialog.m_text.text : dialog.m_textLeft.text)).Replace("\n", " ");
            if (shown != s_Dialog && (s_Dialog = shown) != null)
            {
                Out.WriteLine("dialog: " + shown);
            }
        }
    }

    static string Shorten(string text)
    {
        return text.Length > 300 ? text.Substring(0, 300) + "..." : text;
    }
}
