/*
 * Turns one typed line into a command word plus arguments and answers with a short text. Frame
 * commands drive Engine.Tick or Engine.Wait. Input commands set key or axis state, and key and
 * mouse then run one frame so scripts read it. Object commands find their target with Resolve over
 * Engine.Roots. Click and call are queued into the next frame's Update step and any exception they
 * throw comes back here. Every failure except running out of memory becomes an "error: " reply
 * instead of ending the session.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The typed commands of the start: each line runs one command and gives back what it shows.
    /// The tests drive the program through the same commands.
    /// </summary>
    public static class Shell
    {
        public const string Help = "commands: tick [N] | wait SECONDS | key KEY | hold KEY | release KEY | mouse DX DY | aim PATH | click PATH | call PATH TYPE.METHOD [ARGS] | show PATH | tree | gui | scene NAME | quit";

        public static string Run(string line)
        {
            // Runs of spaces count as one separator, and a blank line gives an empty reply without
            // running anything.
            var parts = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return "";
            // rest keeps the text after the command word with its inner spaces, so a path may
            // contain spaces: "show Canvas/Start Button" gives rest "Canvas/Start Button".
            string rest = line.Trim().Substring(parts[0].Length).Trim();
            try
            {
                switch (parts[0])
                {
                    // Without a count one frame runs, and the reply reports the frame count and
                    // time after the ticks.
                    case "tick": Engine.Tick(parts.Length > 1 ? int.Parse(parts[1]) : 1); return "frame " + Time.frameCount + ", time " + F(Time.time);
                    // The invariant culture makes "0.5" mean half a second on any locale;
                    // Engine.Wait turns the seconds into at least one whole frame.
                    case "wait": Engine.Wait(float.Parse(parts[1], CultureInfo.InvariantCulture)); return "frame " + Time.frameCount + ", time " + F(Time.time);
                    // key presses and runs a frame at once, while hold and release only change
                    // state and leave the frame to the next tick or wait.
                    case "key": Input.Press(Key(parts[1])); Engine.Tick(); return parts[1] + " pressed";
                    case "hold": Input.Hold(Key(parts[1])); return parts[1] + " held from the next frame";
                    case "release": Input.Release(Key(parts[1])); return parts[1] + " released from the next frame";
                    // Both axes are set before the single tick so one frame sees the whole move; a
                    // missing number throws and becomes an error reply.
                    case "mouse":
                        Input.SetAxis("Mouse X", float.Parse(parts[1], CultureInfo.InvariantCulture));
                        Input.SetAxis("Mouse Y", float.Parse(parts[2], CultureInfo.InvariantCulture));
                        Engine.Tick(); return "mouse moved";
                    case "aim": return Aim(rest);
                    case "click": return Click(rest);
                    case "call": return Call(rest);
                    case "show": return Show(rest);
                    case "tree": return Tree();
                    case "gui": return Recorder.gui.Count == 0 ? "(nothing drawn)" : string.Join("\n", Recorder.gui);
                    case "scene": SceneManager.LoadScene(rest); Engine.Tick(); return "loaded " + rest;
                    case "help": return Help;
                    default: return "unknown command; " + Help;
                }
            }
            catch (Exception ex) when (!(ex is OutOfMemoryException))
            {
                return "error: " + ex.Message;
            }
        }

        /// <summary>
        /// Case is ignored, so "space" and "Space" both give KeyCode.Space; a name that is no
        /// KeyCode throws.
        /// </summary>
        static KeyCode Key(string name) { return (KeyCode)Enum.Parse(typeof(KeyCode), name, true); }
        /// <summary>
        /// At most three decimals, trailing zeros dropped, always a point: 1.23456 gives "1.235"
        /// and 2 gives "2".
        /// </summary>
        static string F(float v) { return v.ToString("0.###", CultureInfo.InvariantCulture); }

        /// <summary>An object by its hierarchy path, inactive ones included; the first part may be any root of a loaded scene.</summary>
        public static GameObject Resolve(string path)
        {
            // The first part is compared with root names only, and the rest is looked up under
            // each matching root in turn. With two roots named "Canvas", the second is tried when
            // the first lacks the child. A one-part path returns the first root of that name, and
            // no match throws.
            var parts = path.Split('/');
            foreach (var root in Roots())
            {
                if (root.name != parts[0]) continue;
                if (parts.Length == 1) return root;
                var t = root.transform.Find(string.Join("/", parts.Skip(1)));
                if (t != null) return t.gameObject;
            }
            throw new ArgumentException("no object at " + path);
        }

        static IEnumerable<GameObject> Roots()
        {
            return Engine.Roots();
        }

        static string Aim(string path)
        {
            var target = Resolve(path);
            var cam = Camera.main;
            if (cam == null) return "no main camera";
            cam.transform.LookAt(target.transform.position);
            return cam.name + " aims at " + path;
        }

        static string Click(string path)
        {
            var b = Resolve(path).GetComponent<Button>();
            if (b == null) return "no Button at " + path;
            // The click runs inside the next frame's Update, and the reply follows the bool that
            // Click returns.
            return InNextUpdate(() => b.Click()) ? "clicked " + path : path + " is not clickable (inactive or not interactable)";
        }

        static string Call(string rest)
        {
            // Arguments are split on spaces, so neither the path nor a text argument can contain
            // one: parts[0] is the path, parts[1] TYPE.METHOD, and the rest are the method's
            // arguments.
            var parts = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            var go = Resolve(parts[0]);
            // The last dot splits type from method, so a full type name works: "Game.Player.Jump"
            // gives "Game.Player" and "Jump". Without a dot, dot is -1 and Substring throws.
            int dot = parts[1].LastIndexOf('.');
            string typeName = parts[1].Substring(0, dot), method = parts[1].Substring(dot + 1);
            // A component matches by short or full type name; if several match, the first on the
            // object wins.
            var comp = Engine.Components(go).FirstOrDefault(c => c.GetType().Name == typeName || c.GetType().FullName == typeName);
            if (comp == null) return "no " + typeName + " on " + parts[0];
            // Overloads are told apart by argument count only; the first public method with that
            // name and count is taken, inherited ones included.
            var m = comp.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == parts.Length - 2);
            if (m == null) return "no public method " + method + " taking " + (parts.Length - 2) + " arguments";
            // Each text is converted to its parameter type in the invariant culture, so "3"
            // becomes an int 3 and "0.5" a float 0.5; a type Convert.ChangeType cannot reach, such
            // as Vector3, throws.
            var args = m.GetParameters().Select((p, i) => Convert.ChangeType(parts[i + 2], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
            var result = InNextUpdate(() => m.Invoke(comp, args));
            return "called " + parts[1] + (m.ReturnType != typeof(void) ? " -> " + Value(result) : "");
        }

        /// <summary>Runs the next frame with f in its Update step, as the event system handles a click; an exception f throws comes back here.</summary>
        static T InNextUpdate<T>(Func<T> f)
        {
            // The queued action catches f's exception itself so the engine's frame goes on; after
            // the tick it is rethrown here, and f's result comes back through the captured
            // variable.
            T result = default(T); Exception error = null;
            Engine.InNextUpdate(() => { try { result = f(); } catch (Exception ex) { error = ex; } });
            Engine.Tick();
            if (error != null) throw error;
            return result;
        }

        public static string Tree()
        {
            var sb = new StringBuilder();
            // Loaded scenes come first, then the DontDestroyOnLoad scene, which is listed only
            // when it holds a root; each scene's roots keep Engine.Roots' order.
            foreach (var scene in SceneManager.LoadedScenes.Concat(new[] { Engine.DontDestroyOnLoadScene }))
            {
                var roots = Roots().Where(r => Engine.SceneOf(r) == scene).ToList();
                if (roots.Count == 0 && scene == Engine.DontDestroyOnLoadScene) continue;
                sb.AppendLine("scene " + scene.name + (scene == SceneManager.GetActiveScene() ? " (active)" : ""));
                foreach (var r in roots) TreeOf(r.transform, 1, sb);
            }
            return sb.ToString().TrimEnd();
        }

        static void TreeOf(Transform t, int depth, StringBuilder sb)
        {
            // Skip(1) drops the Transform, which is the first component, so only the others are
            // listed in brackets.
            var comps = Engine.Components(t.gameObject).Skip(1).Select(c => c.GetType().Name);
            // Two spaces per level with roots at depth 1; only activeSelf is shown, so a child
            // under an inactive parent is not marked itself.
            sb.Append(new string(' ', depth * 2)).Append(t.name).Append(t.gameObject.activeSelf ? "" : " (inactive)");
            if (comps.Any()) sb.Append(" [").Append(string.Join(", ", comps)).Append("]");
            sb.AppendLine();
            foreach (Transform c in t) TreeOf(c, depth + 1, sb);
        }

        public static string Show(string path)
        {
            var go = Resolve(path);
            var sb = new StringBuilder();
            // activeInHierarchy false with activeSelf true means the object is on but an ancestor
            // is off.
            sb.AppendLine(path + (go.activeInHierarchy ? " active" : go.activeSelf ? " inactive (a parent is inactive)" : " inactive") + ", tag " + go.tag + ", position " + go.transform.position + ", rotation " + go.transform.eulerAngles + ", scale " + go.transform.localScale);
            foreach (var c in Engine.Components(go).Skip(1)) sb.AppendLine("  " + c.GetType().Name + ": " + State(c));
            return sb.ToString().TrimEnd();
        }

        static string State(Component c)
        {
            // Cases are tried in order and the first that fits wins. A Behaviour from the engine's
            // assembly that no earlier case catches only reports enabled or disabled, so only
            // other components reach the cases after that one.
            switch (c)
            {
                case Text t: return "\"" + t.text + "\" color " + t.color + (t.enabled ? "" : " (disabled)");
                case Image i: return "fill " + F(i.fillAmount) + (i.enabled ? "" : " (disabled)") + (i.sprite != null ? " sprite " + i.sprite.name : "");
                case RawImage r: return "texture " + (r.texture != null ? r.texture.name : "none");
                case Button b: return (b.interactable ? "interactable" : "not interactable") + ", " + b.onClick.ListenerCount + " listeners";
                case Slider s: return "value " + F(s.value) + " of " + F(s.maxValue);
                case AudioSource a: return "clip " + (a.clip != null ? a.clip.name : "none") + (a.isPlaying ? " playing" : " stopped") + (a.loop ? " loop" : "") + " volume " + F(a.volume) + (a.oneShots.Count > 0 ? " one-shots: " + string.Join(",", a.oneShots) : "");
                case Animator an: return "triggers: " + string.Join(",", an.triggers);
                case Camera cam: return "cullingMask " + cam.cullingMask + (cam.enabled ? "" : " (disabled)");
                case Light l: return "intensity " + F(l.intensity);
                case GUIText gt: return "\"" + gt.text + "\"";
                case Behaviour bh when bh.GetType().Assembly == typeof(Engine).Assembly: return bh.enabled ? "enabled" : "disabled";
                case CanvasGroup g: return "alpha " + F(g.alpha);
                case ParticleSystem p: return (p.isPlaying ? "playing" : "stopped") + ", startSize " + F(p.startSize);
                case Rigidbody rb: return "velocity " + rb.velocity + (rb.useGravity ? " gravity" : "");
                case Collider col: return (col.enabled ? "" : "disabled ") + (col.isTrigger ? "trigger " : "") + "bounds " + col.bounds.min + ".." + col.bounds.max;
                case TextMesh tm: return "\"" + tm.text + "\"";
                // At most four vertex colours are shown, with "..." when the mesh has more.
                case MeshFilter mf: return "colors " + string.Join(" ", mf.mesh.colors.Take(4).Select(c => Value(c))) + (mf.mesh.colors.Length > 4 ? " ..." : "");
                case Renderer ren: return (ren.enabled ? "shown" : "hidden") + " " + string.Join(" ", ren.material.properties.Select(p => p.Key + "=" + Value(p.Value)));
            }
            if (c.GetType().Assembly == typeof(Engine).Assembly) return "";
            // the project's own components: their inspector fields
            var fields = new List<string>();
            if (c is Behaviour beh && !beh.enabled) fields.Add("(disabled)");
            // Walks from the component's class up through its bases and stops at the first engine
            // class, so MonoBehaviour's own fields are left out. DeclaredOnly lists each field
            // once, and only public fields and those marked SerializeField are shown.
            for (var type = c.GetType(); type != null && type.Assembly != typeof(Engine).Assembly; type = type.BaseType)
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField)))
                        fields.Add(f.Name + "=" + Value(f.GetValue(c)));
            return string.Join(", ", fields);
        }

        static string Value(object v)
        {
            switch (v)
            {
                case null: return "null";
                // A Unity object converts to false once destroyed, so a destroyed object prints
                // "null" though the reference itself is not null.
                case UnityEngine.Object o: return o ? o.name : "null";
                // Strings longer than 40 characters are cut to 40 plus "...". Lists show their
                // first ten items, each formatted again here, so a 12-item list prints ten items
                // then ", ...". Other values use the invariant culture.
                case string s: return "\"" + (s.Length > 40 ? s.Substring(0, 40) + "..." : s) + "\"";
                case float f: return F(f);
                case IList list: return "[" + string.Join(", ", list.Cast<object>().Take(10).Select(Value)) + (list.Count > 10 ? ", ..." : "") + "]";
                default: return Convert.ToString(v, CultureInfo.InvariantCulture);
            }
        }
    }
}
