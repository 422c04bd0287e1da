// The host's part: builds what the missing Unity scene would hold, with blank placeholder art, and
// sets every serialized field that the scripts use. Application.LoadLevel builds it again.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Engine.LoadScene is given Build, so every scene load makes all objects afresh; only Canvas and
/// board carry over between loads, and Build reassigns both before using them.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Program.Show lists this transform's active children as the screen's panels, so every object
    /// parented straight to it counts as a panel.
    /// </summary>
    public static Transform Canvas { get; private set; }
    /// <summary>
    /// Parent of the ball, the shadow and every template; it must be assigned before the first
    /// Template call below, since Template parents to it.
    /// </summary>
    private static Transform board;

    public static void Build()
    {
        var camera = New("Main Camera", null).AddComponent<Camera>();
        camera.orthographicSize = 4.6f;
        Canvas = New("Canvas", null).transform;
        // Children are positioned in canvas units: with this scale, the second background's
        // localPosition y of 849 gives a world y of 8.49.
        Canvas.localScale = new Vector3(0.01f, 0.01f, 0.01f);
        board = New("Board", Canvas).transform;

        var sound = New("AudioManager", null);
        var clips = new List<AudioClip>();
        // Enum.GetValues returns the values in numeric order, so clip i is named after the Audio
        // value i, which is the index AudioManager.Play reads.
        foreach (Audio audio in Enum.GetValues(typeof(Audio)))
        {
            clips.Add(new AudioClip { name = audio.ToString() });
        }
        var audioManager = sound.AddComponent<AudioManager>();
        Set(audioManager, "audioSource", sound.AddComponent<AudioSource>());
        Set(audioManager, "clipList", clips);
        New("MainManager", null).AddComponent<MainManager>();

        var lineManager = New("LineManager", null).AddComponent<LineManager>();
        var bururun = New("Bururun", null).AddComponent<Bururun>();
        var backGrounds = new List<Image> { Add<Image>("BackGround0", Canvas), Add<Image>("BackGround1", Canvas) };
        backGrounds[1].transform.localPosition = new Vector3(0, 849);
        var colors = Add<ImageColorListSet>("ImageColorList", Canvas);
        Set(colors, "colorList", new List<Color> { new Color(0.9f, 0.95f, 1), new Color(1, 0.85f, 0.9f), new Color(0.85f, 1, 0.85f) });

        var ball = Add<Ball>("Ball", board);
        // The ball starts inactive, so it is not live until a script activates it.
        ball.gameObject.SetActive(false);
        Box(ball, 20, 20);
        Set(ball, "lineManager", lineManager);
        var eye = Add<Eye>("Eye", New("EyeSocket", Canvas).transform);
        eye.transform.parent.localPosition = new Vector3(0, 300);
        Set(eye, "target", ball.gameObject);

        // Templates start inactive, and the stub's Instantiate copies that flag, so clones stay
        // inactive until the scripts activate them.
        var fragment = Template<Fragment>("Fragment");
        fragment.gameObject.AddComponent<Image>();
        var line = Template<Line>("Line");
        Set(line, "lineManager", lineManager);
        Set(line, "ball", ball);
        Set(line, "barEffect", fragment);
        Set(line, "spriteList", Sprites("fragment"));
        // Set fills each of these sprite fields by name; a name that no field carries ends in a
        // NullReferenceException from Field.
        foreach (var name in new[] { "hund1", "hund2", "best1", "best2", "bestB1", "bestB2" })
        {
            Set(line, name, new Sprite { name = name });
        }
        foreach (var name in new[] { "hundredBar", "bestBar", "dailyBest", "previous" })
        {
            // Only bestBar gets Bar2; Fill then gives each bar its Image and Text placeholders as
            // children of the bar itself.
            var bar = Template(name, name == "bestBar" ? typeof(Bar2) : typeof(Bar1));
            Fill(bar, bar.transform);
            Set(line, name, bar);
        }

        // Each barrier is Barrier -> piece -> GameOverObject, the piece covering part of the width.
        var barriers = new List<Barrier>();
        // Each tuple gives the piece's x offset, its width and longGenerate; -135 and 135 with
        // width 270 cover -270 to 0 and 0 to 270. Names and list indices run Barrier0 to Barrier2,
        // the indices StageData's rows refer to.
        foreach (var (x, width, longGenerate) in new[] { (-135f, 270f, false), (135f, 270f, false), (0f, 240f, true) })
        {
            var barrier = Template<Barrier>("Barrier" + barriers.Count);
            Set(barrier, "lineManager", lineManager);
            Set(barrier, "longGenerate", longGenerate);
            var piece = New("piece", barrier.transform);
            piece.transform.localPosition = new Vector3(x, 0);
            Box(Add<GameOverObject>("GameOverObject", piece.transform), width, 40);
            barriers.Add(barrier);
        }
        // Unlike the listed barriers, this one has no piece and so no collider.
        var nullBarrier = Template<Barrier>("NullBarrier");
        Set(nullBarrier, "lineManager", lineManager);
        var missile = Template<Missile>("Missile");
        missile.gameObject.AddComponent<Rigidbody>().useGravity = false;
        Set(missile, "cam", camera);
        var missileBody = Add<MissileRotate>("body", missile.transform);
        Set(missileBody, "cam", camera);
        // The missile's trigger sits two levels down, on a child of the rotating body.
        Box(Add<GameOverObject>("GameOverObject", missileBody.transform), 30, 30);

        var bigShadow = Add<BigShadow>("BigShadow", board);
        bigShadow.transform.localPosition = new Vector3(0, -1100);
        Box(bigShadow, 540, 600);
        var scoreText = Add<Text>("scoreText", Canvas);
        scoreText.gameObject.AddComponent<Animator>();
        scoreText.gameObject.SetActive(false);

        Set(lineManager, "cam", camera);
        Set(lineManager, "buruMissile", missile);
        Set(lineManager, "backGroundList", backGrounds);
        Set(lineManager, "scoreText", scoreText);
        Set(lineManager, "ball", ball);
        Set(lineManager, "barrierList", barriers);
        Set(lineManager, "line", line);
        Set(lineManager, "bururun", bururun);
        Set(lineManager, "imageColorList", colors);
        // A fresh empty list on each build, so missiles from an earlier load are not carried over.
        Set(lineManager, "buruList", new List<Missile>());
        Set(lineManager, "nullBarrier", nullBarrier);
        Set(lineManager, "fragment", fragment);
        Set(lineManager, "bigShadow", bigShadow);
        // Fill runs after every Set because it skips fields that are already set; run earlier, it
        // would also hang unneeded placeholders on the canvas, and Show would list them as panels.
        Fill(lineManager, Canvas);
        // These fields are set by Fill just above, so Hide must follow it.
        Hide(lineManager, "helpObject", "continueDialog", "tapText");

        var leaf = Template<Leaf>("Leaf");
        leaf.transform.localPosition = new Vector3(0, 480);
        leaf.gameObject.AddComponent<Rigidbody>();
        Set(leaf, "image", leaf.gameObject.AddComponent<Image>());
        var reviewDialog = Template<ReviewDialog>("ReviewDialog");
        Set(reviewDialog, "storeUrl", "https://store.example/review");
        Set(bururun, "lineManager", lineManager);
        Set(bururun, "leaf", leaf);
        Set(bururun, "reviewDialog", reviewDialog);
        Fill(bururun, Canvas);
        Hide(bururun, "titleLogoParent", "gameOverLogoParent", "bestResultParent", "dailyResultParent", "buttonParent",
            "title1", "title2", "startButton", "secondTitleObject", "secondTitleObject2");
    }

    private static GameObject New(string name, Transform parent)
    {
        var gameObject = new GameObject(name);
        // worldPositionStays is false, so a new object keeps a zero local position under its
        // parent; a null parent leaves it at the root.
        gameObject.transform.SetParent(parent, false);
        return gameObject;
    }

    private static T Add<T>(string name, Transform parent) where T : Component
    {
        return New(name, parent).AddComponent<T>();
    }

    private static T Template<T>(string name) where T : Component
    {
        return (T)Template(name, typeof(T));
    }

    /// <summary>
    /// An inactive object on the board that the scripts clone; the clones join it there.
    /// </summary>
    private static Component Template(string name, Type type)
    {
        var gameObject = New(name, board);
        gameObject.SetActive(false);
        return gameObject.AddComponent(type);
    }

    private static void Box(Component component, float width, float height)
    {
        // Sizes are in the parent's units; depth is 1.
        component.gameObject.AddComponent<BoxCollider>().size = new Vector3(width, height, 1);
    }

    private static List<Sprite> Sprites(string name)
    {
        // Three sprites with the index appended, such as fragment0, fragment1 and fragment2 for
        // "fragment".
        return new List<Sprite> { new Sprite { name = name + "0" }, new Sprite { name = name + "1" }, new Sprite { name = name + "2" } };
    }

    private static FieldInfo Field(Type type, string name)
    {
        var field = type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        // GetField with NonPublic does not find private fields declared in a base class, so the
        // search climbs BaseType; a name found nowhere reaches a null type and throws
        // NullReferenceException.
        return field ?? Field(type.BaseType, name);
    }

    private static void Set(object target, string name, object value)
    {
        Field(target.GetType(), name).SetValue(target, value);
    }

    private static void Hide(object owner, params string[] names)
    {
        foreach (var name in names)
        {
            // The value may be a GameObject or any Component; a null field throws.
            var value = Field(owner.GetType(), name).GetValue(owner);
            (value as GameObject ?? ((Component)value).gameObject).SetActive(false);
        }
    }

    /// <summary>
    /// Gives each unset serialized field of the component a placeholder named after the field: an
    /// object under parent (an animator with a controller of its own; a script filled the same
    /// way), an asset, or three sprites.
    /// </summary>
    private static void Fill(Component component, Transform parent)
    {
        // Stops at MonoBehaviour, so only script fields are filled; the component must derive from
        // MonoBehaviour, or type ends as null and throws.
        for (var type = component.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
        {
            foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                var fieldType = field.FieldType;
                object value = null;
                // Value-type fields box to non-null, so they always keep their values, such as
                // ImageChange's interval of 0.1; fields that are neither public nor marked
                // SerializeField are left alone too.
                if (field.GetValue(component) != null || !(field.IsPublic || field.IsDefined(typeof(SerializeField))))
                {
                    continue;
                }
                if (fieldType == typeof(GameObject))
                {
                    value = New(field.Name, parent);
                }
                else if (typeof(Component).IsAssignableFrom(fieldType))
                {
                    var created = New(field.Name, parent).AddComponent(fieldType);
                    if (created is Animator animator)
                    {
                        animator.runtimeAnimatorController = new RuntimeAnimatorController { name = field.Name };
                    }
                    if (created is MonoBehaviour)
                    {
                        // A nested script is filled the same way, with its placeholders under its
                        // own object.
                        Fill(created, created.transform);
                    }
                    value = created;
                }
                else if (typeof(UnityEngine.Object).IsAssignableFrom(fieldType))
                {
                    // Needs a public parameterless constructor, as AudioClip and Sprite have here.
                    value = Activator.CreateInstance(fieldType);
                    ((UnityEngine.Object)value).name = field.Name;
                }
                else if (fieldType == typeof(List<Sprite>))
                {
                    value = Sprites(field.Name);
                }
                // A reference-type field that matches none of the cases above, such as a string,
                // is written back as null.
                field.SetValue(component, value);
            }
        }
    }
}
