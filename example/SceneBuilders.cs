// The scenes of the game as the Unity editor would have saved them, built in code with just the
// objects and components that their scripts look up or that their fields point at.
using OBTAVEL;
using UnityEngine;
using UnityEngine.UI;

public static class SceneBuilders
{
    public static void Register()
    {
        Engine.RegisterScene("MainMenu", BuildMainMenu);
        Engine.RegisterScene("Scene5_1", BuildCutScene);
        Engine.RegisterScene("Final", BuildFinal);
        Engine.RegisterScene("Gestures", () => BuildGestures(false));
        Engine.RegisterScene("GesturesTouch", () => BuildGestures(true));
        // The home-ads scene's content is not part of these scripts: a camera only.
        Engine.RegisterScene("HomeADSBox", () => MainCamera(5f));
    }

    /// <summary>Menu music, then Pepa's phrases; the debug keys of SoundEffectsController.</summary>
    static void BuildMainMenu()
    {
        MainCamera(5f);
        Character("Pepa", 0f, -2f);
        Obj("SoundEffectsController").AddComponent<SoundEffectsController>();
        Obj("MainMenu").AddComponent<MainMenu>();
    }

    /// <summary>
    /// George and Pepa walk right as a train (Walk(30, 0) from Play): Pepa, the main player, scares
    /// the teacher at ScarePoint; when both have passed DoorExit the scene switches to Final.
    /// </summary>
    static void BuildCutScene()
    {
        MainCamera(5f);
        GameObject controller = Obj("CutScene");
        controller.AddComponent<AudioSource>();
        CutScene cut = controller.AddComponent<CutScene>();
        cut.nextScene = Scenes.Final;
        cut.teacherAnimator = Obj("Teacher", 9f, 1.5f).AddComponent<Animator>();
        Obj("StartPoint", 0f, 0f);
        Walker("George", -2f, 0f);
        Walker("Pepa", 0f, 0f);
        Trigger(Obj("ScarePoint", 8f, 0f), 1f, 4f);
        Trigger(Obj("DoorExit", 20f, 0f), 1f, 4f);
        Obj("SoundEffectsController").AddComponent<SoundEffectsController>();
    }

    /// <summary>
    /// The band on stage, three rows of seated audience, the mayor and the sleep bubbles; George
    /// and Pepa walk in along y = -10, far from everyone who could join their train.
    /// </summary>
    static void BuildFinal()
    {
        MainCamera(5f);
        FinalScene final = Obj("FinalScene").AddComponent<FinalScene>();
        final.scene = Row("Musician", 5, 3f);
        final.row1 = Row("Row1_Seat", 4, -1f);
        final.row2 = Row("Row2_Seat", 5, -2.5f);
        final.row3 = Row("Row3_Seat", 5, -4f);
        final.mayorController = Character("Mayor", 6f, 3f);
        final.mayorVoice = final.mayorController.gameObject.AddComponent<AudioSource>();
        final.tromboneMusic = Inactive("TromboneMusic").AddComponent<AudioSource>();
        final.laughterMusic = Inactive("LaughterMusic").AddComponent<AudioSource>();
        final.zzzzzz = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            final.zzzzzz[i] = Obj("Zzz" + (i + 1), -3f, -1f - 1.5f * i);
            final.zzzzzz[i].AddComponent<Animator>();
        }
        Obj("StartPoint", -12f, -10f);
        Character("George", -14f, -10f);
        Character("Pepa", -12f, -10f);
        Obj("FunElementsGlobalController").AddComponent<FunElementsGlobalController>();
    }

    /// <summary>
    /// Gesture recognition by mouse (ScreenTouchScript) or by touch (ScreenTouchFingerScript). The
    /// camera shows one world unit per screen pixel, so step is in pixels: a sample every 10 pixels,
    /// a corner where the stroke turns by more than 40 degrees.
    /// </summary>
    static void BuildGestures(bool touch)
    {
        MainCamera(360f);
        GameObject canvas = Obj("Canvas");
        canvas.AddComponent<Canvas>();
        Text text = Obj("GestureText", 0f, 0f, canvas).AddComponent<Text>();
        GameObject particle = Obj("ParticlePrefab");
        particle.AddComponent<ParticleSystem>();
        GameObject red = Obj("RedDotPrefab");
        GameObject blue = Obj("BlueDotPrefab");
        GameObject recognizer = Obj("ScreenTouch");
        if (touch)
        {
            ScreenTouchFingerScript s = recognizer.AddComponent<ScreenTouchFingerScript>();
            s.myText = text;
            s.particlePrefab = particle;
            s.redDotPrefab = red;
            s.blueDotPrefab = blue;
            s.step = 10;
            s.testAngle = 40f;
        }
        else
        {
            ScreenTouchScript s = recognizer.AddComponent<ScreenTouchScript>();
            s.myText = text;
            s.particlePrefab = particle;
            s.redDotPrefab = red;
            s.blueDotPrefab = blue;
            s.step = 10;
            s.testAngle = 40f;
        }
    }

    static GameObject Obj(string name, float x = 0f, float y = 0f, GameObject parent = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent.transform);
        }
        go.transform.position = new Vector3(x, y, 0f);
        return go;
    }

    static GameObject Inactive(string name)
    {
        GameObject go = Obj(name);
        go.SetActive(false);
        return go;
    }

    /// <summary>Orthographic camera tagged MainCamera (Camera.main), half the view height = size.</summary>
    static void MainCamera(float size)
    {
        GameObject go = Obj("Main Camera");
        go.transform.position = new Vector3(0f, 0f, -10f);
        go.tag = "MainCamera";
        Camera camera = go.AddComponent<Camera>();
        camera.orthographicSize = size;
    }

    static PlayerController Character(string name, float x, float y)
    {
        GameObject go = Obj(name, x, y);
        go.AddComponent<Animator>();
        return go.AddComponent<PlayerController>();
    }

    /// <summary>A character that walks into triggers: tagged Player, with collider and sprite.</summary>
    static void Walker(string name, float x, float y)
    {
        GameObject go = Character(name, x, y).gameObject;
        go.tag = "Player";
        Trigger(go, 1f, 2f);
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<LayerWorker>();
    }

    static void Trigger(GameObject go, float width, float height)
    {
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.isTrigger = true;
        box.size = new Vector2(width, height);
    }

    /// <summary>A row of characters 2 units apart, named prefix1, prefix2, ... (found by name).</summary>
    static PlayerController[] Row(string prefix, int count, float y)
    {
        PlayerController[] row = new PlayerController[count];
        for (int i = 0; i < count; i++)
        {
            row[i] = Character(prefix + (i + 1), -4f + 2f * i, y);
        }
        return row;
    }
}
