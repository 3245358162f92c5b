using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's commands: each passes one piece of input to the engine (a click, a tap, keys...) and
/// steps frames, 60 a second of game time, so the scripts answer as they would in the engine.
/// </summary>
public static class Host
{
    /// <summary>
    /// Set by the command quit.
    /// </summary>
    public static bool Done;

    const int SettleFrames = 10;
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    public static void Command(string line)
    {
        line = line.Trim();
        if (line.Length == 0 || line.StartsWith("#"))
        {
            return;
        }
        string[] w = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        string rest = line.Substring(w[0].Length).Trim();
        try
        {
            switch (w[0])
            {
                case "click": Click(rest); break;
                case "tap": Tap(w); break;
                case "drag": DragTo(w); break;
                case "key": Key(w); break;
                case "scroll": Scroll(w); break;
                case "slide": Slide(w); break;
                case "type": TypeText(rest); break;
                case "send": Send(w); break;
                case "wait": Steps((int)Math.Round(Num(w[1]) * 60f)); break;
                case "show": Show(); break;
                case "quit": Done = true; break;
                default: Console.WriteLine("unknown command: " + w[0]); break;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException || e is OverflowException)
        {
            Console.WriteLine("bad command: " + line + " (" + e.Message + ")");
        }
        catch (Exception e)
        {
            // A listener called by the host threw (the engine logs what its own calls throw).
            Debug.LogException(e);
        }
    }

    static void Steps(int n)
    {
        for (int i = 0; i < n; i++)
        {
            Engine.Step();
        }
    }

    static float Num(string s)
    {
        return float.Parse(s, NumberStyles.Float, Inv);
    }

    /// <summary>
    /// Live objects that are active in the hierarchy, in creation order.
    /// </summary>
    static IEnumerable<GameObject> Active()
    {
        return Engine.SceneObjects.Where(go => go != null && go.activeInHierarchy).ToList();
    }

    /// <summary>
    /// The first active, enabled component of that type on an object of that name; a name with a
    /// slash is the end of the object's path (Levels/str0/L0), for names that several objects share.
    /// </summary>
    static T Find<T>(string name) where T : Behaviour
    {
        foreach (GameObject go in Active())
        {
            if (go.name != name && !(name.Contains("/") && ("/" + Path(go.transform)).EndsWith("/" + name)))
            {
                continue;
            }
            T c = go.GetComponent<T>();
            if (c != null && c.enabled)
            {
                return c;
            }
        }
        Console.WriteLine("no active " + typeof(T).Name + " " + name);
        return null;
    }

    static void Click(string name)
    {
        Button b = Find<Button>(name);
        if (b == null)
        {
            return;
        }
        b.onClick.Invoke();
        Steps(SettleFrames);
    }

    /// <summary>
    /// A point of the world plane z = 0, as the pointer's screen position through the main camera.
    /// </summary>
    static bool ToScreen(string x, string y, out Vector3 p)
    {
        p = Vector3.zero;
        Camera cam = Camera.main;
        if (cam == null)
        {
            Console.WriteLine("no main camera");
            return false;
        }
        p = cam.WorldToScreenPoint(new Vector3(Num(x), Num(y), 0f));
        p.z = 0f;
        return true;
    }

    static List<KeyCode> KeyList(string[] w, int from)
    {
        List<KeyCode> keys = new List<KeyCode>();
        for (int i = from; i < w.Length; i++)
        {
            keys.Add((KeyCode)Enum.Parse(typeof(KeyCode), w[i], true));
        }
        return keys;
    }

    static void Hold(List<KeyCode> keys, bool down)
    {
        foreach (KeyCode k in keys)
        {
            if (down) { Engine.Keys.Add(k); } else { Engine.Keys.Remove(k); }
        }
    }

    static void Frame(Vector3 pointer, bool button)
    {
        Engine.MousePosition = pointer;
        Engine.MouseButton = button;
        Engine.Step();
    }

    static void Tap(string[] w)
    {
        Vector3 p;
        List<KeyCode> keys = KeyList(w, 3);
        if (!ToScreen(w[1], w[2], out p))
        {
            return;
        }
        Hold(keys, true);
        Frame(p, false);
        Frame(p, true);
        Frame(p, false);
        Hold(keys, false);
        Steps(SettleFrames);
    }

    static void DragTo(string[] w)
    {
        Vector3 a, b;
        List<KeyCode> keys = KeyList(w, 5);
        if (!ToScreen(w[1], w[2], out a) || !ToScreen(w[3], w[4], out b))
        {
            return;
        }
        Hold(keys, true);
        Frame(a, false);
        Frame(a, true);
        // The pointer starts to move (one pixel and back), then rests there while the shapes that
        // Draw_my begins 0.1 s after the first move are begun at the starting point.
        Frame(a + new Vector3(1f, 0f, 0f), true);
        Frame(a, true);
        for (int i = 0; i < 8; i++)
        {
            Frame(a, true);
        }
        for (int i = 1; i <= 10; i++)
        {
            Frame(Vector3.Lerp(a, b, i / 10f), true);
        }
        Frame(b, false);
        Hold(keys, false);
        Steps(SettleFrames);
    }

    static void Key(string[] w)
    {
        List<KeyCode> keys = KeyList(w, 1);
        Hold(keys, true);
        Engine.Step();
        Hold(keys, false);
        Engine.Step();
    }

    static void Scroll(string[] w)
    {
        Engine.Scroll = Num(w[1]);
        Engine.Step();
        Engine.Scroll = 0f;
        Engine.Step();
    }

    static void Slide(string[] w)
    {
        Slider s = Find<Slider>(w[1]);
        if (s == null)
        {
            return;
        }
        s.value = Num(w[2]);
        Engine.Step();
    }

    static void TypeText(string text)
    {
        InputField f = Active().Select(go => go.GetComponent<InputField>()).FirstOrDefault(c => c != null && c.enabled);
        if (f == null)
        {
            Console.WriteLine("no active InputField");
            return;
        }
        f.text = text;
        Engine.Step();
    }

    /// <summary>
    /// send OBJECT MESSAGE [ARG]: the object's name may hold spaces ("Main Camera"); the longest
    /// leading run of words that names an active object is taken. ARG goes as an int, else a float,
    /// else a string.
    /// </summary>
    static void Send(string[] w)
    {
        for (int k = w.Length - 2; k >= 1; k--)
        {
            GameObject go = GameObject.Find(string.Join(" ", w, 1, k));
            if (go == null)
            {
                continue;
            }
            string message = w[k + 1];
            if (w.Length > k + 2)
            {
                string a = string.Join(" ", w, k + 2, w.Length - k - 2);
                int i;
                float f;
                if (int.TryParse(a, NumberStyles.Integer, Inv, out i)) { go.SendMessage(message, i); }
                else if (float.TryParse(a, NumberStyles.Float, Inv, out f)) { go.SendMessage(message, f); }
                else { go.SendMessage(message, a); }
            }
            else
            {
                go.SendMessage(message);
            }
            Steps(SettleFrames);
            return;
        }
        Console.WriteLine("no active object " + (w.Length > 1 ? w[1] : ""));
    }

    static string F(float v)
    {
        return v.ToString("0.###", Inv);
    }

    static string V(Vector3 v)
    {
        return "(" + F(v.x) + ", " + F(v.y) + ", " + F(v.z) + ")";
    }

    static string Path(Transform t)
    {
        string p = t.name;
        for (Transform q = t.parent; q != null; q = q.parent)
        {
            p = q.name + "/" + p;
        }
        return p;
    }

    /// <summary>
    /// The scene's name, then one line per active object: its path and position, its texts, and
    /// for a shape its points in world space, fill colour, sorting order and parent.
    /// </summary>
    static void Show()
    {
        Console.WriteLine("scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        foreach (GameObject go in Active())
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(Path(go.transform)).Append(' ').Append(V(go.transform.position));
            foreach (Text t in go.GetComponents<Text>())
            {
                sb.Append(" text=\"").Append(t.text).Append('"');
            }
            foreach (InputField f in go.GetComponents<InputField>())
            {
                sb.Append(" input=\"").Append(f.text).Append('"');
            }
            RageSpline rs = go.GetComponent<RageSpline>();
            if (rs != null)
            {
                sb.Append(" points=[");
                for (int i = 0; i < rs.spline.points.Length; i++)
                {
                    Vector3 p = go.transform.TransformPoint(rs.spline.points[i].point);
                    sb.Append(i > 0 ? " " : "").Append('(').Append(F(p.x)).Append(", ").Append(F(p.y)).Append(')');
                }
                Color c = rs.GetFillColor1();
                Renderer r = go.GetComponent<Renderer>();
                sb.Append("] fill=(").Append(F(c.r)).Append(", ").Append(F(c.g)).Append(", ").Append(F(c.b)).Append(", ").Append(F(c.a)).Append(')');
                sb.Append(" order=").Append(r != null ? r.sortingOrder : 0);
                sb.Append(" parent=").Append(go.transform.parent != null ? go.transform.parent.name : "-");
            }
            Console.WriteLine(sb.ToString());
        }
    }
}
