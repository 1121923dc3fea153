/*
 * Drives the running scene from text commands, one per line, and writes errors and shown text to
 * the given writer. Run passes each line to Execute until input ends or the host asks to quit.
 * Execute splits off a verb and its arguments and sends them to the host or to a helper. Objects
 * are addressed by slash-separated paths, which Find resolves starting from the scene's root
 * objects. The last press position is kept between commands, and Collide and Trigger act only on
 * the balls BallsInFlight reports from private RigdiBall flags read by reflection.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// The player's hands: one typed command a line, acting on the running scene.
public class Player
{
    /// <summary>
    /// Private RigdiBall flags read by BallsInFlight, looked up by name once and kept for every
    /// call.
    /// </summary>
    static readonly FieldInfo goMoveing = typeof(RigdiBall).GetField("goMoveing", BindingFlags.Instance | BindingFlags.NonPublic);
    static readonly FieldInfo move2placement = typeof(RigdiBall).GetField("move2placement", BindingFlags.Instance | BindingFlags.NonPublic);

    readonly TextWriter output;
    /// <summary>
    /// Position of the last press, reused by release; it is zero if release comes before any press.
    /// </summary>
    Vector3 mouse;

    public Player(TextWriter output)
    {
        this.output = output;
    }

    public void Run(TextReader input)
    {
        string line;
        // Stops at end of input, or once the host reports a quit request, which is checked before
        // each line is read.
        while (!Host.QuitRequested && (line = input.ReadLine()) != null)
        {
            Execute(line);
        }
    }

    public void Execute(string line)
    {
        string[] w = line.Trim().Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        // The rest of the line after the verb, inner spaces kept, so a path with spaces stays
        // whole; null when the line is only a verb.
        string arg = w.Length > 1 ? line.Trim().Substring(w[0].Length).Trim() : null;
        // Each word after the verb is parsed as an invariant-culture float, with NaN where it is
        // not a number: "press 10 20" gives [10, 20], and "press 10 x" gives [10, NaN], which
        // fails the press guard.
        float[] n = w.Skip(1).Select(x => float.TryParse(x, NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : float.NaN).ToArray();
        // A verb whose when-guard fails drops out of the switch to the error line below, just like
        // an unknown verb; "wait 1 2" is rejected because it has two numbers.
        switch (w[0])
        {
            case "wait" when n.Length == 1 && !float.IsNaN(n[0]):
                Host.Run(n[0]);
                return;
            case "click" when arg != null:
                Click(arg);
                return;
            case "press" when n.Length == 2 && !n.Any(float.IsNaN):
                mouse = new Vector3(n[0], n[1], 0);
                Host.SetMouse(mouse, true);
                Host.Step();
                return;
            // Releases at the stored press position, wherever the mouse has moved since.
            case "release":
                Host.SetMouse(mouse, false);
                Host.Step();
                return;
            case "collide" when arg != null:
                Collide(arg);
                return;
            case "trigger" when arg != null:
                Trigger(arg);
                return;
            // Only the escape key is accepted.
            case "key" when arg == "escape":
                Host.PressKey(KeyCode.Escape);
                Host.Step();
                return;
            // With no argument, arg is null and Show prints every root object.
            case "show":
                Show(arg);
                return;
            case "quit":
                Application.Quit();
                return;
        }
        output.WriteLine("error: unknown command or bad arguments: " + line.Trim());
    }

    public GameObject Find(string path)
    {
        // Starts from the root objects, meaning the host's objects whose transform has no parent.
        List<Transform> found = Host.Objects.Select(o => o.transform).Where(t => t.parent == null).ToList();
        string[] parts = path.Split('/');
        for (int i = 0; i < parts.Length; i++)
        {
            // A part "#k" is the k-th child, for siblings that share a name.
            string part = parts[i];
            // The first part matches roots by name only. Each later part expands every current
            // match to its matching children, so "Canvas/#0" is Canvas's first child.
            found = i == 0 ? found.Where(t => t.name == part).ToList()
                : found.SelectMany(t => Children(t).Where((c, k) => c.name == part || part == "#" + k)).ToList();
        }
        // Prefers the first match that is active in the hierarchy, then the first inactive one,
        // and returns null when nothing matched.
        Transform hit = found.FirstOrDefault(t => t.gameObject.activeInHierarchy) ?? found.FirstOrDefault();
        return hit == null ? null : hit.gameObject;
    }

    // A ball in flight is one RigdiBall moves with physics: moving and not yet heading to the landing point.
    public List<RigdiBall> BallsInFlight()
    {
        // Only active objects are searched, and a ball marked as destroyed is left out.
        return Host.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<RigdiBall>())
            .Where(b => (bool)goMoveing.GetValue(b) && !(bool)move2placement.GetValue(b) && !b.GetIsDestory()).ToList();
    }

    void Click(string path)
    {
        GameObject go = Target(path);
        if (go == null) return;
        // Only the first Button component counts.
        Button button = go.GetComponents<Button>().FirstOrDefault();
        if (!go.activeInHierarchy || button == null || !button.interactable)
        {
            output.WriteLine("error: not an active, interactable button: " + path);
            return;
        }
        // Mimics a real click: pointer-down and then pointer-up reach every handler on the object
        // before onClick runs, and one host step lets the effects settle.
        PointerEventData data = new PointerEventData();
        foreach (IPointerDownHandler h in go.GetComponents<Component>().OfType<IPointerDownHandler>()) h.OnPointerDown(data);
        foreach (IPointerUpHandler h in go.GetComponents<Component>().OfType<IPointerUpHandler>()) h.OnPointerUp(data);
        button.onClick.Invoke();
        Host.Step();
    }

    void Collide(string path)
    {
        GameObject go = Target(path);
        if (go == null) return;
        // The first Collider2D is the one reported to the host.
        Collider2D collider = go.GetComponents<Collider2D>().FirstOrDefault();
        if (collider == null)
        {
            output.WriteLine("error: no collider at " + path);
            return;
        }
        foreach (RigdiBall ball in BallsInFlight())
        {
            Vector2 at = ball.transform.position;
            Vector2 d = at - (Vector2)go.transform.position;
            // The normal points from the object's centre toward the ball along the larger offset.
            // Ball (3, 5) and object (0, 4) give offset (3, 1) and normal (1, 0), so the ball
            // moves to (0, 5). Ties, including a zero offset, go to the y axis, and Mathf.Sign(0)
            // is 1.
            Vector2 normal = Mathf.Abs(d.x) > Mathf.Abs(d.y) ? new Vector2(Mathf.Sign(d.x), 0) : new Vector2(0, Mathf.Sign(d.y));
            // Nothing moves a ball in flight, so it is first brought to the collider along the normal, where physics would meet it.
            at = normal.x != 0 ? new Vector2(go.transform.position.x, at.y) : new Vector2(at.x, go.transform.position.y);
            ball.transform.position = at;
            Host.Collide(ball.gameObject, collider, at, normal);
        }
    }

    void Trigger(string path)
    {
        GameObject go = Target(path);
        if (go == null) return;
        // Only the first ball in flight is sent to the trigger.
        RigdiBall ball = BallsInFlight().FirstOrDefault();
        if (ball == null)
        {
            output.WriteLine("error: no ball in flight");
            return;
        }
        Host.Trigger(go, ball.mcollider);
    }

    void Show(string path)
    {
        // With no path, every root is shown and labelled by its name. A path that finds nothing
        // prints an error and yields a null entry, which is skipped.
        IEnumerable<Transform> from = path == null ? Host.Objects.Select(o => o.transform).Where(t => t.parent == null).ToList() : new[] { Target(path)?.transform };
        foreach (Transform t in from)
        {
            if (t != null) Show(t, path == null ? t.name : path);
        }
    }

    void Show(Transform t, string path)
    {
        // An inactive object hides its whole subtree.
        if (!t.gameObject.activeInHierarchy) return;
        // Disabled Text components are skipped, but every TextMesh is printed.
        foreach (Text text in t.GetComponents<Text>().Where(x => x.enabled)) output.WriteLine(path + ": " + text.text);
        foreach (TextMesh text in t.GetComponents<TextMesh>()) output.WriteLine(path + ": " + text.text);
        // Child labels use names, not #k, so children with the same name print with the same
        // label.
        foreach (Transform c in Children(t).ToList()) Show(c, path + "/" + c.name);
    }

    GameObject Target(string path)
    {
        GameObject go = Find(path);
        // Every command that takes a path reports a missing target here, so its caller only has to
        // return on null.
        if (go == null) output.WriteLine("error: nothing at " + path);
        return go;
    }

    static IEnumerable<Transform> Children(Transform t)
    {
        // Children come in sibling order, and the index matches the #k form used by Find.
        return Enumerable.Range(0, t.childCount).Select(t.GetChild);
    }
}
