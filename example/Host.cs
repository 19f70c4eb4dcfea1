using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Unity's part for a scene: opens it (instantiates the scene's prefabs, Resources/Scenes/NAME*.prefab, in order),
    /// runs frames of the player loop, delivers taps and text through NGUI (or to an OnGUI button of that text), and reads
    /// the visible labels (and what OnGUI drew).
    /// </summary>
    public class Host
    {
        public bool QuitRequested { get; private set; }

        /// <summary>
        /// Set once the game asks to quit; every Wait loop then stops running frames.
        /// </summary>
        public Host()
        {
            Application.quitting += () => QuitRequested = true;
        }

        public void OpenScene(string scene)
        {
            Debug.Log("Opening scene " + scene);
            // Parts load as NAME, NAME.1, NAME.2 and so on until one is missing. A missing NAME
            // throws, and a gap ends the scene there.
            for (int part = 0; ; ++part)
            {
                var prefab = Resources.Load<GameObject>("Scenes/" + scene + (part == 0 ? "" : "." + part));
                if (prefab == null)
                {
                    if (part == 0)
                        throw new ArgumentException("No scene " + scene);
                    break;
                }
                var instance = UnityEngine.Object.Instantiate(prefab);
                // Keeps the prefab's name instead of Unity's "(Clone)" suffix, so Find can name
                // the object.
                instance.name = prefab.name;
            }
        }

        /// <summary>
        /// Runs frames: a number of them, or by default until nothing has been pending for two seconds (at least three seconds
        /// in all) and the loading screen is down.
        /// </summary>
        public void Wait(int? frames = null)
        {
            if (frames.HasValue)
            {
                for (int i = 0; i < frames.Value && !QuitRequested; ++i)
                    Frame();
                return;
            }
            int idle = 0;
            // Runs at most 9000 frames and at least 90, then until 60 frames in a row were idle:
            // the three and two seconds above.
            for (int i = 0; i < 9000 && !QuitRequested && (i < 90 || idle < 60); ++i)
            {
                Frame();
                // Any pending loop work or started loading screen resets the idle count to zero.
                idle = PlayerLoop.Pending || UnityEngine.Object.FindObjectsOfType<LoadingScreen>().Any(l => l.isStarted) ? 0 : idle + 1;
            }
        }

        public void Frame()
        {
            PlayerLoop.RunFrame();
            if (PlayerLoop.Pending)
                System.Threading.Thread.Sleep(1);
        }

        /// <summary>
        /// The active object of that name (or path A/B/C); the newest one when several have it, or with "NAME#N" the N-th
        /// of them, oldest first (as the items of a list).
        /// </summary>
        public GameObject Find(string name)
        {
            // The suffix counts only if it parses: "Name#x" is looked up whole, and "#0" or a
            // negative N gives the newest, as with no suffix.
            int hash = name.LastIndexOf('#'), nth;
            if (hash < 0 || !int.TryParse(name.Substring(hash + 1), out nth))
                nth = 0;
            else
                name = name.Substring(0, hash);
            var found = new List<GameObject>();
            foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
            {
                // Matches whole segments at the path's end: "B/C" finds /A/B/C but not /A/XB/C. A
                // leading slash does not anchor at the root.
                if (Path(t).EndsWith("/" + name.TrimStart('/')))
                    found.Add(t.gameObject);
            }
            // Ascending instance ID is the order #N counts in, and its last entry is the one taken
            // as newest.
            found.Sort((a, b) => a.GetInstanceID().CompareTo(b.GetInstanceID()));
            if (nth > 0)
                return nth <= found.Count ? found[nth - 1] : null;
            return found.LastOrDefault();
        }

        public bool Tap(string name)
        {
            // OnGUI's buttons are drawn over the scene, as in Unity.
            if (ImmediateGui.Press(name))
            {
                Wait();
                return true;
            }
            GameObject target = Find(name);
            if (target == null)
                return false;
            Collider picked = PickingCollider(target);
            // An object the 3D view picks is tapped at its screen point through the view, not
            // notified directly.
            if (picked != null)
                return TapInView(picked);
            Deliver(() =>
            {
                UICamera.Notify(target, "OnPress", true);
                UICamera.Notify(target, "OnPress", false);
                UICamera.Notify(target, "OnClick", null);
            });
            Wait();
            return true;
        }

        // An object of the 3D view that the game picks under a tap (FingerProcedure): the collider of its PickingHitBox.
        private static Collider PickingCollider(GameObject target)
        {
            PickingHitBox box = target.GetComponentInChildren<PickingHitBox>();
            return box != null ? box.GetComponent<Collider>() : null;
        }

        /// <summary>
        /// A tap on the screen where the view shows that collider (its centre): the view camera's picture (the
        /// 800x1280 render texture) fills the screen's height, centred, as UiProcedure maps a touch back into it. NGUI takes
        /// the touch (its position) to the view's drag handler behind the UI, which picks what lies under it. False when
        /// the object is not on the screen.
        /// </summary>
        private bool TapInView(Collider target)
        {
            Vector2 screen;
            if (!ScreenPointInView(target, out screen))
                return false;
            GameObject handler = MainUiConnector.Instance.CameraDragHandler.gameObject;
            Deliver(() =>
            {
                // Set before the press so that the drag handler picks at the tapped point.
                UICamera.lastEventPosition = screen;
                UICamera.Notify(handler, "OnPress", true);
                UICamera.Notify(handler, "OnPress", false);
                UICamera.Notify(handler, "OnClick", null);
            });
            Wait();
            return true;
        }

        // Where on the screen the view shows that collider's centre; false when that is off the screen.
        private static bool ScreenPointInView(Collider target, out Vector2 screen)
        {
            Camera view = GameInstance.Instance.CameraManager.GetCurrentViewCamera();
            Vector3 viewport = view.WorldToViewportPoint(target.bounds.center);
            Vector2 texture = ResolutionSetting.ToScreenResolution(ResolutionSetting.ResolutionOption.Res_800x1280);
            // For example, on a 1080x1920 screen with the 800x1280 texture, width is 1920*800/1280
            // = 1200, so 60 pixels hang off each side and viewport x 0.5 lands at 540.
            float width = Screen.height * texture.x / texture.y;
            screen = new Vector2(viewport.x * width - (width - Screen.width) / 2f, viewport.y * Screen.height);
            return viewport.z > 0f && screen.x >= 0f && screen.x <= Screen.width && screen.y >= 0f && screen.y <= Screen.height;
        }

        /// <summary>A swipe on that object: a press, a drag by (dx, dy) screen pixels in ten steps, a release (NGUI's OnPress, OnDrag).</summary>
        public bool Drag(string name, float dx, float dy)
        {
            GameObject target = Find(name);
            if (target == null)
                return false;
            Collider picked = PickingCollider(target);
            if (picked != null)
                return DragInView(picked, dx, dy);
            Deliver(() =>
            {
                UICamera.Notify(target, "OnPress", true);
                for (int i = 0; i < 10; ++i)
                {
                    // Ten equal steps with a frame after each; a dx of 50 moves 5 pixels per step.
                    UICamera.Notify(target, "OnDrag", new Vector2(dx / 10, dy / 10));
                    Frame();
                }
                UICamera.Notify(target, "OnPress", false);
            });
            Wait();
            return true;
        }

        // A swipe from where the view shows that collider, through the view's drag handler, as TapInView places a tap.
        private bool DragInView(Collider target, float dx, float dy)
        {
            Vector2 screen;
            if (!ScreenPointInView(target, out screen))
                return false;
            GameObject handler = MainUiConnector.Instance.CameraDragHandler.gameObject;
            Deliver(() =>
            {
                UICamera.lastEventPosition = screen;
                UICamera.Notify(handler, "OnPress", true);
                for (int i = 0; i < 10; ++i)
                {
                    // Step i+1 ends (i+1)/10 of the way along, so the last position is screen +
                    // (dx, dy).
                    UICamera.lastEventPosition = screen + new Vector2(dx, dy) * (i + 1) / 10f;
                    UICamera.Notify(handler, "OnDrag", new Vector2(dx / 10, dy / 10));
                    Frame();
                }
                UICamera.Notify(handler, "OnPress", false);
            });
            Wait();
            return true;
        }

        public bool Type(string name, string text)
        {
            GameObject target = Find(name);
            UIInput input = target != null ? target.GetComponentInChildren<UIInput>() : null;
            if (input == null)
                return false;
            Deliver(() =>
            {
                input.value = text;
                input.Submit();
            });
            Wait();
            return true;
        }

        // As in Unity, an exception in a script the input reaches is logged and the game goes on.
        private static void Deliver(Action input)
        {
            try
            {
                input();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        /// <summary>The text of every active, visible label, grouped under its window; then what OnGUI drew, under its script's object.</summary>
        public List<KeyValuePair<string, List<string>>> Show()
        {
            var groups = new List<KeyValuePair<string, List<string>>>();
            foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>())
            {
                if (label.isVisible && !string.IsNullOrEmpty(label.text))
                    Group(groups, WindowOf(label.transform)).Add(label.name + ": " + label.text);
            }
            foreach (ImmediateGui.Element element in ImmediateGui.Drawn)
                Group(groups, element.Owner).Add(element.Kind + ": " + element.Text);
            return groups;
        }

        private static List<string> Group(List<KeyValuePair<string, List<string>>> groups, string name)
        {
            // Groups keep the order in which their names first appear, and windows that share a
            // name merge into one group.
            int index = groups.FindIndex(g => g.Key == name);
            if (index >= 0)
                return groups[index].Value;
            groups.Add(new KeyValuePair<string, List<string>>(name, new List<string>()));
            return groups[groups.Count - 1].Value;
        }

        // The nearest object up the hierarchy with a window script (a UiWindow), else the root.
        private static string WindowOf(Transform t)
        {
            for (Transform p = t; p != null; p = p.parent)
                if (p.GetComponents<MonoBehaviour>().Any(IsWindow))
                    return p.name;
            return t.root.name;
        }

        private static bool IsWindow(MonoBehaviour behaviour)
        {
            // Matched by name up the base types, so any class deriving from one named UiWindow
            // counts, in any namespace.
            for (Type type = behaviour.GetType(); type != null; type = type.BaseType)
                if (type.Name == "UiWindow")
                    return true;
            return false;
        }

        private static string Path(Transform t)
        {
            return t.parent == null ? "/" + t.name : Path(t.parent) + "/" + t.name;
        }
    }
}
