// The start: it does Unity's part for the game. It builds the scene (Scene.Build), runs the frames
// and turns typed lines into the touches and button presses that Unity's event system would deliver.
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Static state keeps the two simulated fingers between commands, so a stick stays pressed across
/// several typed lines until it is lifted or a new game starts.
/// </summary>
public static class Game
{
    /// <summary>
    /// Last screen position of each finger, or null while that finger is up. Touch reads it to
    /// choose between a press and a drag and to get the drag delta; Lift and a new game set it back
    /// to null.
    /// </summary>
    static Vector2? leftfinger, rightfinger;

    public static void Main(string[] args)
    {
        // The first argument, when given, is the seed; with no argument the seed is 1, so two runs
        // fed the same lines give the same output.
        Begin(args.Length > 0 ? int.Parse(args[0]) : 1);
        string line;
        // Every input line is answered until standard input ends. Most commands answer with an
        // empty string, so only show and unknown lines print anything.
        while ((line = System.Console.ReadLine()) != null)
        {
            System.Console.Write(Command(line));
        }
    }

    /// <summary>Seeds Random so a run can be repeated, loads the scene and runs its first frame.</summary>
    public static void Begin(int seed)
    {
        // With the invariant culture, the floats that Show writes through string interpolation use
        // a dot, whatever the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // The seed is set before the scene is loaded, so any random draw made while the scene is
        // built or in its first frame already follows it.
        Random.InitState(seed);
        SceneManager.Register("dungeon", Scene.Build);
        SceneManager.LoadScene("dungeon");
        // Both fingers start lifted, so the first touch on either stick is sent as a press.
        leftfinger = rightfinger = null;
        Loop.Step();
    }

    public static string Command(string line)
    {
        // Removing empty entries lets repeated spaces pass; a blank line gives no words and lands
        // in the empty case.
        string[] w = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
        // Commands with arguments read w[1] and w[2] directly, so those words must be present.
        switch (w.Length == 0 ? "" : w[0])
        {
            case "left":
                // For example, "left 0.5 0" puts a finger halfway from the centre to the right
                // edge of the left stick; a second "left" line moves that same finger as a drag.
                Touch(Scene.left, ref leftfinger, Number(w[1]), Number(w[2]));
                break;
            case "right":
                Touch(Scene.right, ref rightfinger, Number(w[1]), Number(w[2]));
                break;
            // A lift followed by any word other than left or right matches neither guard and falls
            // to default, which answers unknown.
            case "lift" when w[1] == "left":
                Lift(Scene.left, ref leftfinger);
                break;
            case "lift" when w[1] == "right":
                Lift(Scene.right, ref rightfinger);
                break;
            // "wait 30" steps 30 frames; a count of zero or below steps none.
            case "wait":
                for (int i = int.Parse(w[1]); i > 0; i--)
                {
                    Loop.Step();
                }
                break;
            case "power":
                Scene.player.PowerUp();
                break;
            // newgame acts only while the game-over screen is active; otherwise the next case
            // swallows it, so a running game is never restarted.
            case "newgame" when Scene.gameover.activeSelf:
                Scene.player.NewGame();
                // The new game begins with no finger down, the same as after Begin.
                leftfinger = rightfinger = null;
                Loop.Step();
                break;
            case "newgame":
                break;
            case "show":
                return Show();
            case "":
                break;
            default:
                return "unknown: " + line + "\n";
        }
        return "";
    }

    /// <summary>
    /// The culture is passed explicitly, so parsing does not depend on the current culture.
    /// </summary>
    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>A finger at dx, dy from the stick's centre, each from -1 to 1 of its half size.</summary>
    static void Touch(LeftJoystick stick, ref Vector2? finger, float dx, float dy)
    {
        // The finger's place is measured from the stick's own rectangle. World corners 0 and 2 are
        // opposite corners, so their mean is the centre.
        var rect = (RectTransform)stick.transform;
        var corners = new Vector3[4];
        rect.GetWorldCorners(corners);
        // The offset is scaled by half the size. With Scene's 200 by 200 left stick at (150, 150),
        // "left 1 0" lands at (250, 150) on its right edge.
        Vector2 at = (corners[0] + corners[2]) / 2 + new Vector3(dx * rect.sizeDelta.x / 2, dy * rect.sizeDelta.y / 2, 0);
        // The delta is the movement since this finger's last touch, and zero for a fresh press.
        var ped = new PointerEventData { position = at, delta = finger.HasValue ? at - finger.Value : Vector2.zero };
        if (finger.HasValue)
        {
            stick.OnDrag(ped);
        }
        else
        {
            stick.OnPointerDown(ped);
        }
        finger = at;
    }

    static void Lift(LeftJoystick stick, ref Vector2? finger)
    {
        // Lifting a finger that is not down does nothing, so a repeated lift sends no second
        // OnPointerUp.
        if (finger.HasValue)
        {
            stick.OnPointerUp(new PointerEventData { position = finger.Value });
            finger = null;
        }
    }

    /// <summary>What the screen would show, as text.</summary>
    static string Show()
    {
        var s = new StringBuilder();
        playerscript ps = Scene.player;
        s.Append("hearts:");
        // Each active heart adds its sprite name, such as heart, halfheart or shield from Scene;
        // inactive slots are skipped.
        foreach (GameObject heart in Scene.hearts.heart)
        {
            if (heart.activeSelf)
            {
                s.Append(' ').Append(heart.GetComponent<Image>().sprite.name);
            }
        }
        s.AppendLine($"\ncoins {ps.cointxt.text}  keys {ps.keytxt.text}  {ps.manatxt.text}  power {(ps.powimg.sprite == null ? "none" : ps.powimg.sprite.name)} cost {ps.manacosttxt.text}  {ps.powertxt.text}");

        // The floor whose root lies nearest the camera's target is the one described. Scene puts
        // the floor roots 400 apart in x. On a tie the earlier floor is kept, because only a
        // strictly smaller distance replaces it.
        MapManager floor = Scene.floors[0];
        foreach (MapManager f in Scene.floors)
        {
            if (Vector3.Distance(f.transform.position, ps.camnewpos) < Vector3.Distance(floor.transform.position, ps.camnewpos))
            {
                floor = f;
            }
        }
        s.AppendLine($"minimap of {floor.name} (@ here, o visited, ? seen):");
        // Child y * 11 + x is row y and column x, the order in which Scene lays out the 121
        // minimap cells. Child 0 of each cell is its tile.
        for (int y = 0; y < 11; y++)
        {
            for (int x = 0; x < 11; x++)
            {
                SmallMap tile = floor.smallmapobj.transform.GetChild(y * 11 + x).GetChild(0).GetComponent<SmallMap>();
                Color c = tile.roomimg.color;
                // A hidden tile prints '.', and so does any colour other than the three marked
                // ones, such as the transparent colour a tile starts with.
                s.Append(!tile.gameObject.activeSelf ? '.' : c == tile.colorin ? '@' : c == tile.colourout ? 'o' : c == tile.notexploredcol ? '?' : '.');
            }
            s.AppendLine();
        }

        Vector3 cam = Camera.main.transform.position;
        s.AppendLine($"in view of the camera at {(Vector2)cam}:");
        foreach (SpriteRenderer r in Object.FindObjectsOfType<SpriteRenderer>())
        {
            Vector3 at = r.transform.position;
            MonsterScript monster = r.GetComponent<MonsterScript>();
            // The box is 10 by 6 to each side of the camera: half of Scene's 20 by 12 cell, so
            // about one room is in view.
            if (Mathf.Abs(at.x - cam.x) <= 10 && Mathf.Abs(at.y - cam.y) <= 6)
            {
                // Health is shown only when the MonsterScript sits on the same object as the
                // renderer.
                s.AppendLine($"  {r.sprite.name} {(Vector2)at}" + (monster != null ? $" health {monster.health}" : ""));
            }
        }
        if (ps.bow.activeInHierarchy)
        {
            s.AppendLine($"bow at {ps.bow.transform.eulerAngles.z:0} degrees");
        }
        // Health is shown against maxhealth * 2, so the starting values from Scene, 6 and 3, print
        // as 6/6. Layer 10 is printed as flight.
        s.AppendLine($"player at {(Vector2)ps.transform.position} level {ps.level} health {ps.health}/{ps.maxhealth * 2} shield {ps.shieldhp} damage {ps.playerdmg} range {ps.range}"
            + $" speed {ps.movspd} reload {ps.reloadmax} shot speed {ps.arrowspdmultiplier} knockback {ps.knockback}"
            + (ps.pierce ? " pierce" : "") + (ps.pierceghost ? " pierceghost" : "") + (ps.doubleshot ? " doubleshot" : "")
            + (ps.splash ? " splash" : "") + (ps.mirrorshot ? " mirror" : "") + (ps.gameObject.layer == 10 ? " flight" : ""));
        // A room is listed only when its position exactly equals the camera's target, so this part
        // can be empty.
        foreach (RoomManager room in Object.FindObjectsOfType<RoomManager>())
        {
            if (room.transform.position == ps.camnewpos)
            {
                s.AppendLine($"doors of {room.name}: up {Door(room.doorup)}, down {Door(room.doordown)}, left {Door(room.doorleft)}, right {Door(room.doorright)}");
            }
        }
        if (Scene.gameover.activeSelf)
        {
            s.AppendLine("GAME OVER (newgame to play again)");
        }
        // Music is child 0 of the camera, the first child that Scene adds to it.
        AudioSource music = Camera.main.transform.GetChild(0).GetComponent<AudioSource>();
        s.AppendLine("music: " + (music.isPlaying ? music.clip.name : "none"));
        s.Append("grid:\n" + floor.debug);
        return s.ToString();
    }

    /// <summary>
    /// A door object that is active counts as open.
    /// </summary>
    static string Door(GameObject door) => door.activeSelf ? "open" : "closed";
}
