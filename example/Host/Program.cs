// The host program: registers the scenes, loads the loader (then the menu) and reads typed
// commands from standard input, one a line, standing in for the player's touch.
// Settings come from the environment and are read by the engine and the stand-ins:
// PUZZLES_DATA_DIR (persistentDataPath), PUZZLES_STREAMING_ASSETS_DIR (streamingAssetsPath),
// PUZZLES_SERVER_URL (Location.Server), PUZZLES_GALLERY_PICTURE (the picture the gallery
// stand-in hands over), PUZZLES_GSM (whether the device has a GSM module).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// This text is printed for any first word that is not a known command.
    /// </summary>
    const string Help = "commands: frames N | click PATH | drag PATH DX DY | back | tree [PATH] | show PATH | wait SECONDS | quit";

    public static int Main(string[] args)
    {
        // The scenes are registered before any level is loaded by number.
        Scenes.Register();
        Application.LoadLevel(Scenes.Loader);
        // Two frames run through the same command path before any input is read.
        Execute("frames 2");
        string line;
        // QuitRequested is checked before each read. The loop also ends at the end of input, or
        // when Execute returns false after quit.
        while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines and lines starting with # are skipped without being echoed.
            if (line.Length == 0 || line.StartsWith("#"))
            {
                continue;
            }
            // Each command is echoed with "> " so the output shows which command produced it.
            Console.WriteLine("> " + line);
            if (!Execute(line))
            {
                break;
            }
        }
        return 0;
    }

    /// <summary>Runs one command, printing what it throws; false on quit.</summary>
    public static bool Execute(string line)
    {
        try
        {
            return Run(line);
        }
        catch (Exception ex)
        {
            // The whole exception is printed and true is returned. A bad path or number ends only
            // that command, not the session.
            Console.WriteLine("! " + ex);
            return true;
        }
    }

    static bool Run(string line)
    {
        // The line is split at the first space only, so rest keeps the spaces inside object names
        // such as "UI Root/UI Manager/Package List".
        string[] words = line.Split(' ', 2);
        string rest = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "frames":
                // With no count one frame runs. A count that is not a number makes int.Parse
                // throw, and Execute prints the error.
                EngineHost.Run(rest == "" ? 1 : int.Parse(rest));
                break;
            case "wait":
                // The predicate never holds, so only the seconds bound ends the run.
                // InvariantCulture reads "0.5" with a dot in any locale.
                EngineHost.RunUntil(() => false, float.Parse(rest, CultureInfo.InvariantCulture));
                break;
            case "click":
                UICamera.Click(Find(rest));
                break;
            case "drag":
                string[] parts = rest.Split(' ');
                // The last two words are the offsets. For "drag UI Root/Game/Slider 10 -5", dx is
                // 10, dy is -5 and the path is rebuilt from the words before them, spaces
                // included.
                float dx = float.Parse(parts[parts.Length - 2], CultureInfo.InvariantCulture);
                float dy = float.Parse(parts[parts.Length - 1], CultureInfo.InvariantCulture);
                var dragged = Find(string.Join(" ", parts, 0, parts.Length - 2));
                EngineHost.SetMouse(Camera.main.WorldToScreenPoint(dragged.transform.position), false); // a touch starts on what it drags
                UICamera.Drag(dragged, new Vector2(dx, dy));
                break;
            case "back":
                EngineHost.PressKey(KeyCode.Escape);
                // After Escape is pressed, one step runs so the key is seen before the next
                // command.
                EngineHost.Step();
                break;
            case "tree":
                var builder = new StringBuilder();
                // With no path every scene root is printed in name order. Otherwise only the
                // subtree of the object found.
                foreach (var root in rest == "" ? Roots() : new[] { Find(rest).transform })
                {
                    Tree(root, "", builder);
                }
                Console.Write(builder);
                break;
            case "show":
                Console.WriteLine(Show(Find(rest)));
                break;
            case "quit":
                return false;
            default:
                Console.WriteLine(Help);
                break;
        }
        return true;
    }

    /// <summary>The object at a path ("UI Root/UI Manager/Back"), inactive ones too; a part "#N"
    /// is the N-th child ("…/Pieces/#0", the first piece in the tray).</summary>
    public static GameObject Find(string path)
    {
        // For "UI Root/Pieces/#0/Label", hash points at "/#" and end at the slash after 0. The
        // parent "UI Root/Pieces" is found by recursion, child 0 is taken, and "Label" is then
        // looked up under it.
        int hash = path.IndexOf("/#", StringComparison.Ordinal);
        if (hash >= 0)
        {
            int end = path.IndexOf('/', hash + 2);
            var parent = Find(path.Substring(0, hash)).transform;
            var child = parent.GetChild(int.Parse(end < 0 ? path.Substring(hash + 2) : path.Substring(hash + 2, end - hash - 2)));
            return end < 0 ? child.gameObject : Find(child, path.Substring(end + 1));
        }
        // GameObject.Find returns only active objects. Inactive ones are reached through the root
        // search below, since Transform.Find also searches inactive children.
        var found = GameObject.Find(path);
        if (found != null)
        {
            return found;
        }
        string[] parts = path.Split('/', 2);
        // Several roots can share a name. Each is tried in name order until one holds the rest of
        // the path.
        foreach (var root in Roots().Where(r => r.name == parts[0]))
        {
            var child = parts.Length > 1 ? root.Find(parts[1]) : root;
            if (child != null)
            {
                return child.gameObject;
            }
        }
        throw new ArgumentException("no object at " + path);
    }

    static GameObject Find(Transform parent, string rest)
    {
        var child = parent.Find(rest);
        if (child == null)
        {
            throw new ArgumentException("no object at " + parent.name + "/" + rest);
        }
        return child.gameObject;
    }

    static IEnumerable<Transform> Roots()
    {
        // Each transform is mapped to its root, and the roots are de-duplicated and sorted by name
        // for a stable order.
        return UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.root).Distinct().OrderBy(t => t.name);
    }

    static void Tree(Transform node, string indent, StringBuilder builder)
    {
        builder.Append(indent).Append(node.name);
        // activeSelf marks only objects switched off themselves, not those hidden by an inactive
        // parent.
        if (!node.gameObject.activeSelf)
        {
            builder.Append(" (inactive)");
        }
        var label = node.GetComponent<UILabel>();
        if (label != null && !string.IsNullOrEmpty(label.text))
        {
            builder.Append(" \"").Append(label.text).Append('"');
        }
        builder.AppendLine();
        foreach (Transform child in node)
        {
            // Each level of depth adds two spaces to the indent.
            Tree(child, indent + "  ", builder);
        }
    }

    /// <summary>An object's state: active, place, components, labels, alpha, toggle / slider values, drag threshold.</summary>
    public static string Show(GameObject go)
    {
        var builder = new StringBuilder();
        // The line tells apart objects active in the hierarchy, objects active themselves under an
        // inactive parent, and objects switched off.
        builder.Append(go.name).Append(go.activeInHierarchy ? " active" : go.activeSelf ? " active (parent inactive)" : " inactive");
        builder.Append(" parent=").Append(go.transform.parent == null ? "none" : go.transform.parent.name).Append(" position=").Append(go.transform.position)
            .Append(" rotation=").Append(go.transform.rotation.eulerAngles);
        foreach (var component in go.GetComponents<Component>())
        {
            builder.Append("\n  ").Append(component.GetType().Name);
            if (component is Behaviour behaviour && !behaviour.enabled)
            {
                builder.Append(" (disabled)");
            }
            // Only the first matching case runs. UILabel is a UIWidget in NGUI, so it must come
            // before the UIWidget case to print its text.
            switch (component)
            {
                case UILabel label:
                    builder.Append(" text=\"").Append(label.text).Append("\" alpha=").Append(label.alpha);
                    break;
                case UIWidget widget:
                    builder.Append(" alpha=").Append(widget.alpha).Append(" size=").Append(widget.width).Append('x').Append(widget.height);
                    break;
                case AnimatedAlpha animated:
                    builder.Append(" alpha=").Append(animated.alpha);
                    break;
                case UIToggle toggle:
                    builder.Append(" value=").Append(toggle.value);
                    break;
                case UIButton button:
                    builder.Append(" isEnabled=").Append(button.isEnabled);
                    break;
                case UISlider slider:
                    builder.Append(" value=").Append(slider.value);
                    break;
                case UnityEngine.EventSystems.EventSystem events:
                    builder.Append(" pixelDragThreshold=").Append(events.pixelDragThreshold);
                    break;
                case PackageStatusBehaviour status:
                    builder.Append(" status=").Append(status.packageStatus);
                    break;
            }
            // This check sits outside the switch because a UITexture is a UIWidget and has already
            // matched that case.
            if (component is UITexture texture)
            {
                builder.Append(" texture=").Append(texture.mainTexture == null ? "none" : texture.mainTexture.name);
            }
        }
        return builder.ToString();
    }
}
