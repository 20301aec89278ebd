/*
 * Runs a scripted scene on top of GameController. Awake sorts sound clips into lists by name, and
 * Start starts the music and Process, which waits one second and then calls Play. Play builds the
 * train of players from saved PlayerPrefs data, or from the scene's George and Pepa, and sets them
 * walking. UseFunElements then plays each member's saved fun animation from the back while
 * ScreamSounds plays random screams. The static TeacherFall reaches this object through the static
 * field set in Awake. The scene ends when every train member reaches the exit, and F skips to
 * Scene5_1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using OBTAVEL;
using System.Linq;
using UnityEngine.SceneManagement;

public class CutScene : GameController
{
    public Animator teacherAnimator;

    /// <summary>
    /// Reset to false on every Awake, so it starts false each time this scene loads.
    /// </summary>
    public static bool entered;

    /// <summary>
    /// Lets the static TeacherFall reach this object's teacherAnimator. It is set only in Awake, so
    /// TeacherFall must not run before Awake.
    /// </summary>
    static CutScene cutScene;

    protected override void Awake()
    {
        // base.Awake is not called, so this override sets the inherited instance and gameOver
        // itself.
        instance = this;
        cutScene = this;
        entered = false;
        gameOver = false;

        fireworksSound = Resources.Load<AudioClip>("Sounds/NonLanguage/Fireworks");
        goSourceEffectWin = Resources.Load<GameObject>("Effects");

        screams = new List<AudioClip>();
        laughters = new List<AudioClip>();
        dudkas = new List<AudioClip>();

        AudioClip[] audioclip = Resources.LoadAll<AudioClip>("Sounds/SFX");
        // A clip whose name holds more than one of the substrings lands in each matching list.
        for (int i = 0; i < audioclip.Length; i++)
        {
            if (audioclip[i].name.Contains("kriki"))
                screams.Add(audioclip[i]);
            if (audioclip[i].name.Contains("smex"))
                laughters.Add(audioclip[i]);
            if (audioclip[i].name.Contains("dydka"))
                dudkas.Add(audioclip[i]);
        }

        backgroundMusic = Resources.Load<AudioClip>("Sounds/SFX/Loop 1 song");

    }

    void Start()
    {
        if (GameSettings.IsMusicEnabled())
        {
            GetComponent<AudioSource>().clip = backgroundMusic;
            GetComponent<AudioSource>().Play();
        }
        StartCoroutine(Process());
    }

    void InitLayers(PlayerController[] arr, int startLayer = 20)
    {

        // Each player gets a sort order 20 above the previous one: with the default 20 and three
        // players, the orders are 20, 40 and 60.
        for (var i = 0; i < arr.Length; i++)
        {
            StaticParams.SetOrderInLayer(arr[i].name, startLayer);
            startLayer += 20;
        }
    }

    IEnumerator Process()
    {
        yield return new WaitForSeconds(1f);
        Play();
        StartCoroutine(UseFunElements());
    }

    public static void TeacherFall()
    {
        cutScene.teacherAnimator.SetTrigger("Fall");
        // Both follow-up sounds are scheduled only when sounds are enabled: the plates clip after
        // 0.5 s and the disturbance clip after 1.5 s.
        if (GameSettings.IsSoundsEnabled())
        {
            AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("Sounds/SFX/ypal vzroslii d kalidore"), instance.transform.position, 0.5f);
            instance.Invoke("Disturbance", 1.5f);
            instance.Invoke("PlatesSound", 0.5f);
        }
    }

    void Disturbance()
    {
        // Clips are reloaded from Resources on each call, and one of those whose name contains
        // "vozmyshenie" is picked at random. The integer Random.Range excludes its upper bound, so
        // the index stays inside the list.
        List<AudioClip> lacl_disturbSounds = new List<AudioClip>();
        foreach (AudioClip audioclip in Resources.LoadAll<AudioClip>("Sounds/SFX"))
        {
            if (audioclip.name.Contains("vozmyshenie"))
                lacl_disturbSounds.Add(audioclip);
        }
        AudioSource.PlayClipAtPoint(lacl_disturbSounds[Random.Range(0, lacl_disturbSounds.Count)], transform.position, 0.5f);
    }

    void PlatesSound()
    {
        AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("Sounds/SFX/tarelka"), transform.position, 0.8f);
    }

    /// <summary>
    /// Left empty so the base class's own state checks never end this scene; only the exit handler
    /// below switches scenes.
    /// </summary>
    protected override void CheckGameState()
    {
    }


    protected override void Update()
    {
        // Checked before the state test, so F skips the scene in any state, paused included.
        if (Input.GetKeyDown(KeyCode.F))
            SceneLoader.SwitchToScene(Scenes.Scene5_1);

        if (currentGameState == CurrentGameState.play || currentGameState == CurrentGameState.win)
        {
            if (currentGameState != CurrentGameState.pause)
            {
                PlayerDirectionWorker();
                CheckNearestPlayers();
                CheckGameState();
            }
        }
        else
        {
            // Any state other than play or win stops all players every frame.
            StopAllPlayers();
        }
    }

    protected override void Play()
    {
        // The lists are cleared first so they hold only the players and layers found now.
        list_AllPlayersInScene.Clear();
        list_TrainPlayers.Clear();
        LoadPlayers();

        list_LayerElements.Clear();

        foreach (LayerWorker lw in GameObject.FindObjectsOfType<LayerWorker>())
        {
            list_LayerElements.Add(lw);
        }

        currentWalkStateDir = CurrentWalkStateDir.right;
        currentGameState = CurrentGameState.play;

        foreach (PlayerController p in list_TrainPlayers)
        {
            p.Walk(30f, 0f);
            p.amIInTrain = true;
        }

        // Holds every PlayerController in the scene, train members included.
        foreach (PlayerController p in GameObject.FindObjectsOfType<PlayerController>())
        {
            list_AllPlayersInScene.Add(p);
        }

        // Unsubscribed only once everyone has exited, so until then the handler stays on this
        // static event.
        PlayerController.OnFunElementGet += PlayerController_OnFunElementGet;

        // Started by name, so LayerWork can also be stopped by that name.
        StartCoroutine("LayerWork");
    }

    protected override void LoadPlayers()
    {
        // Both keys are built from nextScene. A missing count reads as 0 and falls back to the
        // scene's own characters.
        var players_count = PlayerPrefs.GetInt(nextScene.ToString() + "_countPlayersSaved");
        Vector2 startPos = GameObject.Find("StartPoint").transform.position;
        if (players_count > 0)
        {
            int order = 0;
            for (int i = 0; i < players_count; i++)
            {
                GameObject lgo_playerPrefab = Resources.Load<GameObject>("Players/" + PlayerPrefs.GetString("lvl_" + nextScene.ToString() + i.ToString()));
                // Players line up to the left of StartPoint. With 3 saved players and spacing d,
                // indices 0, 1 and 2 land at x − 3d, x − 2d and x − d, so the last one stands
                // nearest and becomes the main player.
                GameObject lgo_player = Instantiate(lgo_playerPrefab, new Vector3(startPos.x - distanceBetweenPlayers * (players_count - order), startPos.y), Quaternion.identity);
                lgo_player.name = lgo_playerPrefab.name;
                if (i == players_count - 1)
                {
                    lgo_player.GetComponent<PlayerController>().isMainPlayer = true;
                    mainPlayer = lgo_player.GetComponent<PlayerController>();
                }
                lgo_player.GetComponent<PlayerController>().amIInTrain = true;
                lgo_player.GetComponent<PlayerController>().mySnakeNumber = order;
                lgo_player.GetComponent<PlayerController>().iAmFreeAndCanBeTaken = false;
                list_TrainPlayers.Add(lgo_player.GetComponent<PlayerController>());
                order += 1;
            }
        }
        else
        {
            // Fallback: George takes train slot 0 and Pepa slot 1 as the main player, both taken
            // from the scene rather than instantiated.
            var pc = GameObject.Find("George").GetComponent<PlayerController>();
            pc.amIInTrain = true;
            pc.iAmFreeAndCanBeTaken = false;
            pc.mySnakeNumber = 0;
            list_TrainPlayers.Add(pc);

            pc = GameObject.Find("Pepa").GetComponent<PlayerController>();
            pc.amIInTrain = true;
            pc.iAmFreeAndCanBeTaken = false;
            pc.isMainPlayer = true;
            pc.mySnakeNumber = 1;
            list_TrainPlayers.Add(pc);
            mainPlayer = pc;
        }
    }

    IEnumerator UseFunElements()
    {
        StartCoroutine(ScreamSounds(2));
        // The loop works on a snapshot of the train taken now, so it is unaffected if
        // list_TrainPlayers changes while the coroutine is waiting.
        List<PlayerController> lisc_pcTemp = new List<PlayerController>();
        foreach (PlayerController pc in instance.list_TrainPlayers)
        {
            lisc_pcTemp.Add(pc);
        }

        // Runs from the last index down, which in the saved-data case starts with the main player.
        for (var i = lisc_pcTemp.Count - 1; i >= 0; i--)
        {
            if (lisc_pcTemp[i].amIInTrain)
            {
                // Holds the sequence while the game is paused and resumes with the same player.
                yield return new WaitWhile(() =>
                {
                    if (instance.currentGameState == OBTAVEL.CurrentGameState.pause)
                        return true;
                    else
                        return false;
                });
                // The state name comes from PlayerPrefs and defaults to "Dudka"; only that element
                // also plays a random dudka sound.
                lisc_pcTemp[i].animPlayer.Play(PlayerPrefs.GetString("LastFunElement", "Dudka"));
                if (PlayerPrefs.GetString("LastFunElement", "Dudka") == "Dudka")
                {
                    RandomDudka();
                }
                var animTime = lisc_pcTemp[i].animPlayer.GetCurrentAnimatorStateInfo(0).length;
                Debug.Log("animTime: " + animTime);
                // The wait is capped. A 2.3 s clip gives a 1.5 s wait, and a 0.4 s clip gives 0.9
                // s.
                if (animTime > 1) { animTime = 1; }
                yield return new WaitForSeconds(animTime + 0.5f);
            }
        }

    }

    IEnumerator ScreamSounds(int iterations)
    {
        // Plays one scream per second, repeated for every train member on each pass. With
        // iterations 2 and 3 members, that is 6 screams over 6 seconds.
        for (var j = 0; j < iterations; j++)
        {
            for (var i = list_TrainPlayers.Count - 1; i >= 0; i--)
            {
                RandomScream();
                yield return new WaitForSeconds(1);
            }
        }
    }

    public override void PlayerController_OnDoorExitReachedAnyPlayer()
    {
        exitCounter++;
        // The equality test fires exactly once, when the count reaches the train size. It then
        // drops the event subscription before loading nextScene.
        if (exitCounter == list_TrainPlayers.Count)
        {
            Debug.Log("all Exit");
            PlayerController.OnFunElementGet -= PlayerController_OnFunElementGet;
            SceneLoader.SwitchToScene(nextScene);
        }
    }

    /// <summary>
    /// Left empty so one player reaching the exit does nothing here; the counter handler above
    /// decides when the scene ends.
    /// </summary>
    public override void PlayerController_OnDoorExitReached()
    {
    }
}
