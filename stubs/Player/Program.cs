// Stand-in for the Unity player: it sets the paths, makes the scene roots (UIRoot and Logic with
// MainControl, CoroutineRunner and ClickControl) and the nodes that start hidden, runs frames of
// 1/30 s, and takes commands from stdin, a line each: click, type, key, wait, show, focus, quit.
// Of the scene it also makes the debug panel's jump field, which the scripts read but never look up
// before a tap on Jump.
using System;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

public static class Program
{
    const float FrameTime = 1 / 30f;

    /// <summary>
    /// The folder that holds Resources/ and StreamingAssets/: the Player's own.
    /// </summary>
    public static string Home = AppContext.BaseDirectory;

    static readonly string[] hidden =
    {
        "ConfigPanel", "MsgPanel", "HomePanel", "HomePanel/Store", "HomePanel/Option", "HomePanel/Home/Des/Picture",
        "HomePanel/Option/System/Sound/Btn_OnOff/Off", "HomePanel/Option/System/Music/Btn_OnOff/Off",
        "GamePanel/LoadPanel", "GamePanel/DialogPanel", "GamePanel/ChoosePanel", "GamePanel/PausePanel",
        "GamePanel/GameResultPanel", "GamePanel/DebugPanel", "GamePanel/DialogPanel/SourceItem",
        "GamePanel/DialogPanel/Menu/btn_FastForward",
    };

    static GameObject uiRoot;
    static TextWriter output;

    public static int Main(string[] args)
    {
        Console.OutputEncoding = Encoding.UTF8;
        Run(args, Console.In, Console.Out);
        return 0;
    }

    /// <summary>
    /// Plays until quit, Application.Quit or the end of input. Usage: --save DIR [--debug].
    /// </summary>
    public static void Run(string[] args, TextReader input, TextWriter output)
    {
        Program.output = output;
        Debug.Out = output;
        int save = Array.IndexOf(args, "--save");
        if (save < 0 || save + 1 >= args.Length)
        {
            output.WriteLine("usage: Player --save DIR [--debug]");
            return;
        }
        Application.streamingAssetsPath = Path.Combine(Home, "StreamingAssets");
        Application.persistentDataPath = Path.Combine(Path.GetFullPath(args[save + 1]), "data/data/game/files");
        Resources.root = Path.Combine(Home, "Resources");

        uiRoot = new GameObject("UIRoot");
        uiRoot.tag = "UIRoot";
        GameObject logic = new GameObject("Logic");
        logic.tag = "Logic";
        logic.AddComponent<MainControl>().debugModel = Array.IndexOf(args, "--debug") >= 0;
        logic.AddComponent<CoroutineRunner>();
        logic.AddComponent<ClickControl>();
        foreach (string path in hidden)
            uiRoot.transform.Find(path).gameObject.SetActive(false);
        for (int i = 0; i < 9; i++)
            uiRoot.transform.Find("HomePanel/Store/Grid/Item_" + i + "/Get").gameObject.SetActive(false);
        uiRoot.transform.Find("GamePanel/DebugPanel/JumpTool/Input").gameObject.AddComponent<UIInput>();

        Engine.Frame(FrameTime);
        string line;
        while (!Application.isQuitting && (line = input.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            if (words[0] == "quit")
                break;
            Command(words);
        }
        Engine.Broadcast("OnApplicationQuit");
        output.WriteLine("[player] quit");
        output.Flush();
    }

    static void Command(string[] words)
    {
        string arg = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "click": Click(arg); break;
            case "type": Type(arg, words.Length > 2 ? words[2] : ""); break;
            case "key":
                KeyCode key;
                if (!Enum.TryParse(arg, out key))
                {
                    output.WriteLine("[player] no such key: " + arg);
                    break;
                }
                Input.PressKey(key);
                Frames(FrameTime);
                break;
            case "wait":
                float seconds;
                if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                    Frames(seconds);
                else
                    output.WriteLine("[player] wait takes seconds: " + arg);
                break;
            case "show": Show(); break;
            case "focus": Engine.Broadcast("OnApplicationFocus"); break;
            default: output.WriteLine("[player] unknown command: " + words[0]); break;
        }
    }

    static void Frames(float seconds)
    {
        for (int i = (int)Math.Round(seconds / FrameTime); i > 0 && !Application.isQuitting; i--)
            Engine.Frame(FrameTime);
    }

    /// <summary>
    /// A tap as NGUI delivers it: the mouse goes down over the button that frame and the button gets
    /// OnClick; then half a second of frames.
    /// </summary>
    static void Click(string path)
    {
        Transform node = uiRoot.transform.Find(path, false);
        UIButton button = node == null ? null : node.gameObject.FindComponent<UIButton>();
        if (button == null)
            output.WriteLine("[player] no button at " + path);
        else if (!node.gameObject.activeInHierarchy)
            output.WriteLine("[player] button is hidden: " + path);
        else if (!button.isEnabled)
            output.WriteLine("[player] button is disabled: " + path);
        else
        {
            Input.PressMouse(Camera.WorldToScreen(node.position));
            Engine.Call(button, "OnClick");
            Frames(0.5f);
        }
    }

    static void Type(string path, string text)
    {
        Transform node = uiRoot.transform.Find(path, false);
        UIInput field = node == null ? null : node.gameObject.FindComponent<UIInput>();
        if (field == null)
            output.WriteLine("[player] no input at " + path);
        else
            field.value = text;
    }

    /// <summary>
    /// The screen as text: what is active under UIRoot, the audio sources, and the other objects in
    /// the scene with their positions.
    /// </summary>
    static void Show()
    {
        output.WriteLine("[screen]");
        foreach (Transform child in uiRoot.transform)
            ShowNode(child.gameObject, child.name);
        foreach (GameObject root in Engine.Roots)
        {
            if (root == uiRoot || !root.activeSelf)
                continue;
            if (root.tag == "Logic")
            {
                foreach (AudioSource a in root.FindComponents<AudioSource>())
                    output.WriteLine("audio " + (a.clip == null ? "-" : a.clip.name) + (a.isPlaying ? " playing" : "") +
                        (a.oneShot == null ? "" : " once " + a.oneShot.name) + (a.mute ? " muted" : ""));
            }
            else
                output.WriteLine("object " + root.name + " at " + root.transform.position);
        }
        output.WriteLine("[end]");
    }

    static void ShowNode(GameObject go, string path)
    {
        if (!go.activeSelf)
            return;
        UILabel label = go.FindComponent<UILabel>();
        if (label != null)
            output.WriteLine("label " + path + ": " + label.text.Replace("\n", "\\n"));
        UITexture texture = go.FindComponent<UITexture>();
        if (texture != null)
            output.WriteLine("texture " + path + ": " + (texture.mainTexture == null ? "-" : texture.mainTexture.name));
        UISprite sprite = go.FindComponent<UISprite>();
        if (sprite != null)
            output.WriteLine("sprite " + path + ": " + sprite.spriteName + " at " + go.transform.localPosition);
        UIButton button = go.FindComponent<UIButton>();
        if (button != null)
            output.WriteLine("button " + path + " at " + go.transform.position + (button.isEnabled ? "" : " (disabled)"));
        UIProgressBar bar = go.FindComponent<UIProgressBar>();
        if (bar != null)
            output.WriteLine("bar " + path + ": " + bar.value.ToString("0.##", CultureInfo.InvariantCulture));
        bool shown = label != null || texture != null || sprite != null || button != null || bar != null;
        int children = 0;
        foreach (Transform child in go.transform)
        {
            children++;
            ShowNode(child.gameObject, path + "/" + child.name);
        }
        if (!shown && (children == 0 || go.FindComponents<Component>().Count > 1))
            output.WriteLine("node " + path + " at " + go.transform.localPosition);
    }
}
