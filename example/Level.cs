/*
 * Builds a playable scene from engine objects and exposes its parts through public fields: a
 * player whose CharController starts disabled, a camera carrying MainCam, Twirl and TapController,
 * two trigger lights, a sausage trigger and six tappables on the interactive layer. The
 * constructor only creates and wires objects. PlayIntro then runs Engine.Wake and the intro's two
 * animation steps. After that, Play drives frames with a fixed set of held keys, and Status
 * formats one line from the player, health bar, pointer, twirl, watched objects, gate flags and
 * scene name. Tappable and Paths fill the watched list, and only Status reads it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// The level built in code on the engine stand-in, its components joined as a scene would join
/// them. The player starts at the origin inside the moving and the healing light, facing the six
/// tappables that stand 5 units away on an arc.
/// </summary>
public class Level
{
    /// <summary>
    /// Each tappable gets this layer number; TapController receives it as the mask bit 1 &lt;&lt; 8
    /// = 256, which Physics.Raycast tests as (mask &amp; 1 &lt;&lt; layer).
    /// </summary>
    public const int InteractiveLayer = 8;
    /// <summary>
    /// Each Play frame passes this to Engine.Step as Time.deltaTime, about 0.0167 s.
    /// </summary>
    public const float FrameTime = 1f / 60f;

    public GameObject player;
    public CharController charController;
    public PlayerAnimation playerAnimation;
    public MainCam mainCam;
    public TapController tapController;
    public LightController movingLight;
    public GameObject healingLight;
    public GameObject sausage;
    public PathSwitcher pathSwitcher;
    public Pen pen;
    public Book book;
    public Beer beer;
    public SmallGate smallGate;
    public OfferingBowl offeringBowl;
    /// <summary>
    /// Tappables and path objects in creation order; Status names the ones whose activeSelf is
    /// true.
    /// </summary>
    private readonly List<GameObject> watched = new List<GameObject>();

    public Level()
    {
        // Set before any object exists, so Status reports FirstScene until a LoadScene call
        // replaces it.
        SceneManager.activeSceneName = "FirstScene";
        new GameObject("TimeManagement").AddComponent<TimeManagement>();

        player = new GameObject("Player");
        charController = player.AddComponent<CharController>();
        // Engine.Wake gives a disabled behaviour Awake but not Start, and Engine.Step skips its
        // Update; the tests expect it to be enabled about five frames after PlayIntro.
        charController.enabled = false;
        // Parented to the player, so it moves and turns with the body; its position is 1.5 units
        // up in the player's space.
        charController.onShoulderPivot = Place("OnShoulderPivot", new Vector3(0, 1.5f, 0), player);
        // Status reports anchorMax.x of this transform as the bar; the tests read 0.1 as empty and
        // 0.5 as the starting value.
        charController.transf = new GameObject("HealthBar").AddComponent<RectTransform>();
        charController.transf.anchorMin = new Vector2(0.1f, 0.95f);
        charController.transf.anchorMax = new Vector2(0.5f, 0.98f);
        charController.characterAnim = player.AddComponent<Animator>();
        playerAnimation = player.AddComponent<PlayerAnimation>();
        playerAnimation.gateAnimator = new GameObject("Gate").AddComponent<Animator>();
        playerAnimation.charController = charController;
        // A solid 1 by 2 by 1 box; Engine.Step pairs only solid with trigger colliders, so this is
        // what the lights and the sausage detect.
        player.AddComponent<Collider>().size = new Vector3(1, 2, 1);

        // Unparented and pitched 30 degrees down; the tests show the intro reparenting it to
        // ThirdPersonAnchor.
        GameObject camera = Place("Camera", new Vector3(0, 6, -10), null);
        camera.transform.localEulerAngles = new Vector3(30, 0, 0);
        mainCam = camera.AddComponent<MainCam>();
        mainCam.thirdPersonAnchor = Place("ThirdPersonAnchor", new Vector3(0, 1, -2), player);
        mainCam.twirl = camera.AddComponent<Twirl>();
        tapController = camera.AddComponent<TapController>();
        // Layer 8 becomes mask value 256; only the tappables below are on that layer.
        tapController.interactiveLayer = 1 << InteractiveLayer;
        tapController.interPointerRenderer = new GameObject("Pointer").AddComponent<MeshRenderer>();
        tapController.defaultMaterial = new Material("Default");
        tapController.interactiveMaterial = new Material("Interactive");
        new GameObject("CorActivator").AddComponent<CorActivator>();

        // A 4 by 6 by 4 box around (0, 2, 0) that covers the player's start; its targets lie at x
        // = -6 and 6, and the tests show the light keeping its own height of 2.
        movingLight = Trigger("MovingLight", new Vector3(0, 2, 0), new Vector3(4, 6, 4)).AddComponent<LightController>();
        movingLight.movementTargets = new[] { Place("LightTarget1", new Vector3(-6, 0, 0), null), Place("LightTarget2", new Vector3(6, 0, 0), null) };
        healingLight = Trigger("HealingLight", Vector3.zero, new Vector3(2, 2, 2));
        healingLight.AddComponent<HealingLight>();
        // Apart from the player by 4 on x, more than the reach of (1 + 1) / 2 = 1, so it overlaps
        // nothing until moved.
        sausage = Trigger("Sausage", new Vector3(4, 0, -4), new Vector3(1, 1, 1));
        sausage.AddComponent<Sausage>();

        // Angles step by 20 degrees from -50 to 50. SmallGate gets an Animator and OfferingBowl
        // gets neither paths nor an animator.
        pathSwitcher = Tappable<PathSwitcher>(-50);
        (pathSwitcher.oldPath, pathSwitcher.newPath) = Paths("PathSwitcher");
        pen = Tappable<Pen>(-30);
        (pen.oldPath, pen.newPath) = Paths("Pen");
        book = Tappable<Book>(-10);
        (book.oldPath, book.newPath) = Paths("Book");
        beer = Tappable<Beer>(10);
        (beer.oldPath, beer.newPath) = Paths("Beer");
        smallGate = Tappable<SmallGate>(30);
        smallGate.smallGateAnimator = smallGate.gameObject.AddComponent<Animator>();
        offeringBowl = Tappable<OfferingBowl>(50);
    }

    /// <summary>
    /// Plays the intro as its animation events would: the gate opens, then the camera moves in
    /// behind the player.
    /// </summary>
    public void PlayIntro()
    {
        // Must run before the animation steps so that every behaviour has had Awake, and every
        // enabled one has had Start, before the gate and camera calls reach them.
        Engine.Wake();
        playerAnimation.OpenGate();
        playerAnimation.PrepareCameraPos();
    }

    /// <summary>
    /// Runs frames of 1/60 s with the given keys and mouse buttons held.
    /// </summary>
    public void Play(int frames, params KeyCode[] keys)
    {
        // The set is replaced on each call, so keys left out are released. Engine.Step copies it
        // into the previous frame's set, so a key newly given here counts as pressed down only in
        // this call's first frame.
        Input.held.Clear();
        Input.held.UnionWith(keys);
        for (int i = 0; i < frames; i++)
        {
            Engine.Step(FrameTime);
        }
    }

    /// <summary>
    /// A null pointer material prints as empty; an empty watched selection gives an empty active
    /// list.
    /// </summary>
    public string Status()
    {
        Transform body = player.transform;
        return string.Format(CultureInfo.InvariantCulture,
            "frame {0}: player {1} facing {2:0} | bar {3:0.000} | pointer {4} | twirl {5:0.0} | active {6} | gate {7}, small gate {8} | scene {9}",
            Time.frameCount, body.position, body.localEulerAngles.y, charController.transf.anchorMax.x,
            tapController.interPointerRenderer.material?.name, mainCam.twirl.angle,
            string.Join(" ", watched.Where(o => o.activeSelf).Select(o => o.name)),
            playerAnimation.gateAnimator.GetBool("IsOpened"), smallGate.smallGateAnimator.GetBool("IsOpened"), SceneManager.activeSceneName);
    }

    private static GameObject Place(string name, Vector3 localPosition, GameObject parent)
    {
        GameObject placed = new GameObject(name);
        // The parent is set before the local position, so the position is taken relative to the
        // parent, or as a world position when parent is null.
        placed.transform.parent = parent?.transform;
        placed.transform.localPosition = localPosition;
        return placed;
    }

    private static GameObject Trigger(string name, Vector3 position, Vector3 size)
    {
        GameObject trigger = Place(name, position, null);
        Collider collider = trigger.AddComponent<Collider>();
        collider.size = size;
        collider.isTrigger = true;
        return trigger;
    }

    /// <summary>
    /// An interactive-layer object with a unit collider, the given degrees right of the player's
    /// start facing.
    /// </summary>
    private T Tappable<T>(float degrees) where T : Component, new()
    {
        // For -50 degrees: x = 5·sin(-50°) ≈ -3.83 and z = 5·cos(-50°) ≈ 3.21, at height 1, so
        // every tappable lies 5 units from the origin in the horizontal plane.
        float radians = degrees * MathF.PI / 180f;
        GameObject tappable = Place(typeof(T).Name, new Vector3(5 * MathF.Sin(radians), 1, 5 * MathF.Cos(radians)), null);
        tappable.layer = InteractiveLayer;
        // A default 1 by 1 by 1 solid box, which the tap ray can hit.
        tappable.AddComponent<Collider>();
        watched.Add(tappable);
        return tappable.AddComponent<T>();
    }

    /// <summary>
    /// The old path, shown, and the new one, hidden until a tap.
    /// </summary>
    private (GameObject, GameObject) Paths(string owner)
    {
        GameObject oldPath = new GameObject(owner + ".oldPath");
        GameObject newPath = new GameObject(owner + ".newPath");
        // Only the new path starts hidden; the tests expect a tap to show it and hide the old one.
        newPath.SetActive(false);
        watched.Add(oldPath);
        watched.Add(newPath);
        return (oldPath, newPath);
    }
}
