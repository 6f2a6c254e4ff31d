// Stand-in for the device's screen and touch: the player front reads typed commands and shows the active objects as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

namespace StandIn
{
    /// <summary>
    /// Commands, one a line: tap PATH | hold [PATH] SECONDS | swipe PATH DX DY | slide PATH VALUE | type PATH TEXT | wait SECONDS | pause | resume | show | quit.
    /// A PATH is an active object's name, or a path from a root object ("PageParent/Title/Start").
    /// </summary>
    public static class Front
    {
        public static void Run(TextReader input)
        {
            string line;
            while (Runtime.ended == null && (line = input.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                Console.WriteLine("> " + line);
                Execute(line);
            }
        }

        public static void Execute(string line)
        {
            var parts = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            switch (parts[0])
            {
                case "tap": Tap(Touchable(Object(parts))); Runtime.Frame(); break;
                case "type":
                    var go = Object(parts);
                    var input = go ? go.GetComponent<UIInput>() : null;
                    if (input != null) input.value = parts.Length > 2 ? parts[2] : "";
                    else Console.WriteLine("no input at " + (parts.Length > 1 ? parts[1] : ""));
                    Runtime.Frame();
                    break;
                case "wait": Runtime.Run(parts.Length > 1 ? float.Parse(parts[1], CultureInfo.InvariantCulture) : 1f); break;
                case "hold": Hold(parts); break;
                case "swipe": Swipe(parts); break;
                case "slide": Slide(parts); break;
                case "pause": Runtime.Pause(true); Runtime.Frame(); break;
                case "resume": Runtime.Pause(false); Runtime.Frame(); break;
                case "show": Console.Write(Show()); break;
                case "quit": Runtime.ended = "quit"; break;
                default: Console.WriteLine("unknown command: " + parts[0]); break;
            }
        }

        static GameObject Object(string[] parts)
        {
            var go = parts.Length > 1 ? Runtime.Find(parts[1]) : null;
            if (go == null) Console.WriteLine("no active object " + (parts.Length > 1 ? parts[1] : ""));
            return go;
        }

        /// <summary>The object, if a finger can touch it as NGUI's camera does: its collider, if it has one, is on and its
        /// buttons are enabled; else null.</summary>
        static GameObject Touchable(GameObject go)
        {
            if (go == null || Touches(go)) return go;
            Console.WriteLine("not touchable: " + go.name);
            return null;
        }

        static bool Touches(GameObject go)
        {
            var colliders = go.GetComponents<Collider>();
            return (colliders.Length == 0 || colliders.Any(c => c.enabled)) && go.GetComponents<UIButton>().All(b => b.isEnabled);
        }

        /// <summary>A press, a release and a click on the object, as NGUI's camera sends them for a tap; Input sees the
        /// button down in the next frame.</summary>
        public static void Tap(GameObject go)
        {
            if (go == null) return;
            Input.touched = go;
            Input.tapFrame = Runtime.frameCount + 1;
            UICamera.Notify(go, "OnPress", true);
            UICamera.Notify(go, "OnPress", false);
            UICamera.Notify(go, "OnClick", null);
        }

        /// <summary>hold [PATH] SECONDS: a finger on the object (or on the bare screen) for that long, then lifted, with no click.</summary>
        static void Hold(string[] parts)
        {
            float seconds = 0;
            bool bare = parts.Length == 2 && float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds);
            if (!bare && (parts.Length < 3 || !float.TryParse(parts[2], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)))
            {
                Console.WriteLine("hold needs [PATH] SECONDS");
                return;
            }
            var go = bare ? null : Touchable(Object(parts));
            if (!bare && go == null) return;
            Input.touched = go;
            if (go != null) UICamera.Notify(go, "OnPress", true);
            Input.held = true;
            Runtime.Run(seconds);
            Input.held = false;
            if (go != null) UICamera.Notify(go, "OnPress", false);
            Runtime.Frame();
        }

        /// <summary>swipe PATH DX DY: a finger goes down on the object, moves DX, DY screen pixels over 0.2 s and is lifted,
        /// with no click.</summary>
        static void Swipe(string[] parts)
        {
            string[] d = parts.Length > 2 ? parts[2].Split(' ') : new string[0];
            float dx = 0, dy = 0;
            if (d.Length != 2 || !float.TryParse(d[0], NumberStyles.Float, CultureInfo.InvariantCulture, out dx)
                || !float.TryParse(d[1], NumberStyles.Float, CultureInfo.InvariantCulture, out dy))
            {
                Console.WriteLine("swipe needs PATH DX DY");
                return;
            }
            var go = Touchable(Object(parts));
            if (go == null) return;
            Input.position = Vector3.zero;
            Input.touched = go;
            Input.tapFrame = Runtime.frameCount + 1;
            Input.held = true;
            UICamera.Notify(go, "OnPress", true);
            Runtime.Frame();
            for (int i = 1; i <= 12; i++)
            {
                Input.position = new Vector3(dx * i / 12, dy * i / 12, 0);
                Runtime.Frame();
            }
            Input.held = false;
            Input.upFrame = Runtime.frameCount + 1;
            UICamera.Notify(go, "OnPress", false);
            Runtime.Frame();
        }

        /// <summary>slide PATH VALUE: the slider's thumb is dragged to VALUE, from 0 to 1 (its onChange runs).</summary>
        static void Slide(string[] parts)
        {
            float value;
            if (parts.Length < 3 || !float.TryParse(parts[2], NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                Console.WriteLine("slide needs PATH VALUE");
                return;
            }
            var go = Object(parts);
            var slider = go ? go.GetComponent<UISlider>() : null;
            if (slider != null) slider.value = value;
            else if (go) Console.WriteLine("no slider at " + parts[1]);
            Runtime.Frame();
        }

        /// <summary>The active objects that show a text or take a tap, by path, with the loaded scene's name first.</summary>
        public static string Show()
        {
            var w = new StringWriter();
            w.WriteLine("== " + string.Join(" + ", Runtime.loadedScenes) + " ==");
            foreach (var root in Runtime.Roots().Where(r => r.activeInHierarchy)) Show(root, root.name, w);
            return w.ToString();
        }

        static void Show(GameObject go, string path, StringWriter w)
        {
            var label = go.GetComponents<UILabel>().FirstOrDefault();
            var input = go.GetComponents<UIInput>().FirstOrDefault();
            bool button = (go.GetComponents<UIButton>().Any() || go.GetComponents<UIButtonMessage>().Any()) && Touches(go);
            if (input != null) w.WriteLine(path + " [input] \"" + input.value + "\"");
            else if (label != null && !string.IsNullOrEmpty(label.text)) w.WriteLine(path + (button ? " [button]" : "") + " \"" + label.text.Replace("\n", "\\n") + "\"");
            else if (button) w.WriteLine(path + " [button]");
            var slider = go.GetComponents<UISlider>().FirstOrDefault();
            if (slider != null && go.GetComponents<Collider>().Any()) w.WriteLine(path + " [slider] " + slider.value.ToString("0.##", CultureInfo.InvariantCulture));
            var particles = go.GetComponents<ParticleSystem>().FirstOrDefault();
            if (particles != null && particles.emitted > 0) w.WriteLine(path + " [emitted " + particles.emitted + "]");
            foreach (Transform c in go.transform)
                if (c.gameObject.activeSelf) Show(c.gameObject, path + "/" + c.name, w);
        }
    }
}
