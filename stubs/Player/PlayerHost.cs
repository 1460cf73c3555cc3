// Stand-in for the Unity player's part: opens the boot scene `mainScene` (its objects are the view
// Resources/Scenes/mainScene), runs frames at a fixed step, and carries out the Player commands:
// wait <seconds>, click <path> [n] (n: the nth object the path names), type <path> <text>, gui <caption> [#n] (\n for a
// line break; #n: the nth button of that caption), guitype <text> (into the next IMGUI text field drawn), key <name>,
// drag <slider path> <fraction>, show, quit.
// NGUI is reached by name (UICamera.Click, UIInput.value, UILabel.text, UISprite.spriteName).
using System;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class PlayerHost
{
    public const float FrameStep = 1f / 30f;
    public static bool Quit { get { return Runtime.QuitRequested; } }

    /// <summary>Fresh runtime, persistentDataPath = dataDir (default &lt;root&gt;/.player-data), boot scene opened.</summary>
    public static void Boot(string dataDir)
    {
        Runtime.Reset();
        Runtime.FrameStep = FrameStep;
        Application.SetPersistentDataPath(dataDir ?? System.IO.Path.Combine(Application.RootPath, ".player-data"));
        Runtime.LoadLevelNow("mainScene");
    }

    /// <summary>Carries out one command; returns what it prints.</summary>
    public static string Execute(string line)
    {
        line = line.Trim();
        int sp = line.IndexOf(' ');
        string cmd = sp < 0 ? line : line.Substring(0, sp);
        string arg = sp < 0 ? "" : line.Substring(sp + 1).Trim();
        switch (cmd)
        {
            case "wait":
                Runtime.RunFor(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture), true);
                return "";
            case "click":
                {
                    // click <path> <n>: the n-th active object the path names
                    int n = 1, last = arg.LastIndexOf(' ');
                    if (last > 0 && int.TryParse(arg.Substring(last + 1), out n)) arg = arg.Substring(0, last).Trim();
                    else n = 1;
                    GameObject go = Runtime.Find(Unquote(arg), n);
                    if (go == null) return "no active object " + arg + "\n";
                    Input.AddTouch(Vector2.zero); // a tap is also a touch that begins, as a device reports it
                    MethodInfo click = TypeMethod("UICamera", "Click");
                    if (click != null) click.Invoke(null, new object[] { go });
                    else go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
                    if (go.layer != 0 && go.GetComponent<Collider>() != null && Camera.main != null) Touch(go);
                    return "";
                }
            case "type":
                {
                    string path = arg, text = "";
                    if (arg.StartsWith("\""))
                    {
                        int end = arg.IndexOf('"', 1);
                        path = arg.Substring(1, end - 1);
                        text = arg.Substring(end + 1).Trim();
                    }
                    else if (arg.IndexOf(' ') > 0)
                    {
                        path = arg.Substring(0, arg.IndexOf(' '));
                        text = arg.Substring(arg.IndexOf(' ') + 1);
                    }
                    GameObject go = GameObject.Find(path);
                    Component input = go != null ? go.GetComponent("UIInput") : null;
                    if (input == null) return "no active UIInput " + path + "\n";
                    input.GetType().GetProperty("value").SetValue(input, text, null);
                    return "";
                }
            case "gui":
                {
                    // "gui <caption> #n": the nth button of that caption in a frame
                    int nth = 1, hash = arg.LastIndexOf(" #");
                    if (hash > 0 && int.TryParse(arg.Substring(hash + 2), out nth)) arg = arg.Substring(0, hash);
                    else nth = 1;
                    GUI.Press(arg.Replace("\\n", "\n"), nth);
                    return "";
                }
            case "guitype":
                GUI.Type(arg);
                return "";
            case "key":
                Input.PressKey(arg);
                return "";
            // drag <slider path> <fraction 0..1>: the UISlider dragged to that fraction of its bar
            case "drag":
                {
                    int cut = arg.LastIndexOf(' ');
                    GameObject go = cut > 0 ? GameObject.Find(Unquote(arg.Substring(0, cut).Trim())) : null;
                    Component slider = go != null ? go.GetComponent("UISlider") : null;
                    if (slider == null) return "no active UISlider " + arg + "\n";
                    slider.GetType().GetMethod("Drag").Invoke(slider, new object[] { float.Parse(arg.Substring(cut + 1), System.Globalization.CultureInfo.InvariantCulture) });
                    return "";
                }
            case "show":
                return Show();
            case "quit":
                Runtime.QuitRequested = true;
                return "";
            default:
                return "unknown command: " + line + "\n";
        }
    }

    // A tap on a 3-D object (a collider on a layer of its own) is also a touch on the screen where the main camera
    // sees it: EasyTouch reports the tap, and the mouse button goes up there in the next frame (for the code's own ray).
    static void Touch(GameObject go)
    {
        Vector3 p = Camera.main.WorldToScreenPoint(go.transform.position);
        Input.mousePosition = new Vector3(p.x, p.y, 0f);
        Input.PressKey("mouse0");
        Type easyTouch = Views.FindType("EasyTouch");
        MethodInfo tap = easyTouch != null ? easyTouch.GetMethod("RaiseTap") : null;
        if (tap != null) tap.Invoke(null, new object[] { new Vector2(p.x, p.y) });
    }

    static string Unquote(string s) { return s.Length >= 2 && s[0] == '"' && s[s.Length - 1] == '"' ? s.Substring(1, s.Length - 2) : s; }

    static MethodInfo TypeMethod(string typeName, string method)
    {
        Type t = Views.FindType(typeName);
        return t == null ? null : t.GetMethod(method, BindingFlags.Public | BindingFlags.Static, null, new[] { typeof(GameObject) }, null);
    }

    /// <summary>The screen as text: active GameObjects as an indented tree with UILabel text ("..."), UIInput
    /// value ([...]), UISprite spriteName (&lt;...&gt;), UIPopupList value ({...}) and UISlider value (=...), then the IMGUI
    /// controls of the last frame (line breaks as \n), then the sounds: each audio source's one-shot clips since the last
    /// show and the clip it plays now.</summary>
    public static string Show()
    {
        StringBuilder sb = new StringBuilder();
        foreach (GameObject root in Runtime.Roots) ShowTree(root.transform, 0, sb);
        foreach (string c in GUI.LastFrame) sb.Append("gui ").Append(c.Replace("\n", "\\n")).Append('\n');
        foreach (GameObject root in Runtime.Roots)
            foreach (AudioSource a in root.GetComponentsInChildren<AudioSource>())
                foreach (string clip in a.TakeHeard()) sb.Append("sound ").Append(a.name).Append(' ').Append(clip).Append('\n');
        return sb.ToString();
    }

    static void ShowTree(Transform t, int depth, StringBuilder sb)
    {
        if (!t.gameObject.activeSelf) return;
        sb.Append(' ', depth * 2).Append(t.name);
        Append(sb, t.gameObject, "UILabel", "text", " \"", "\"");
        Append(sb, t.gameObject, "UIInput", "value", " [", "]");
        Append(sb, t.gameObject, "UISprite", "spriteName", " <", ">");
        Append(sb, t.gameObject, "UIPopupList", "value", " {", "}");
        Append(sb, t.gameObject, "UISlider", "value", " =", "");
        sb.Append('\n');
        foreach (Transform ch in t) ShowTree(ch, depth + 1, sb);
    }

    static void Append(StringBuilder sb, GameObject go, string type, string prop, string open, string close)
    {
        Component c = go.GetComponent(type);
        if (c == null) return;
        PropertyInfo p = c.GetType().GetProperty(prop);
        object v = p != null ? p.GetValue(c, null) : null;
        sb.Append(open).Append(v == null ? "" : v.ToString().Replace("\n", "\\n")).Append(close);
    }
}
