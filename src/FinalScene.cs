/*
 * Plays a scripted closing scene: a stage band and three audience rows get sprite sort orders and
 * idle animations, then one timed coroutine starts the music and the player train, wakes the
 * audience row by row, makes Pepa speak and returns to the main menu. It replaces parts of the
 * base GameController's setup. Awake loads the fireworks, effect and music assets and sorts the
 * SFX clips into lists. Play rebuilds the player lists and starts the train walking right.
 * LoadPlayers builds the train from PlayerPrefs saved for the current scene, or from the George
 * and Pepa objects in the scene. Update eases the trombone and laughter volumes and runs the
 * movement helpers only in the play or win state.
 */
using OBTAVEL;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FinalScene : GameController
{
    /// <summary>
    /// Stage performers; Process uses indexes 0 to 4, so at least five are needed.
    /// </summary>
    public PlayerController[] scene;
    /// <summary>
    /// Front audience row; Process uses indexes 0 to 3, so at least four are needed.
    /// </summary>
    public PlayerController[] row1;
    /// <summary>
    /// Process uses indexes 0 to 4, so at least five are needed.
    /// </summary>
    public PlayerController[] row2;
    /// <summary>
    /// Process uses indexes 0, 1, 2 and 4, so at least five are needed.
    /// </summary>
    public PlayerController[] row3;
    public PlayerController mayorController;
    public AudioSource mayorVoice;
    public AudioSource tromboneMusic;
    public AudioSource laughterMusic;
    /// <summary>
    /// Objects whose Animator plays "Zzzzzzz_anim"; Process switches off the first three one after
    /// another, so at least three are needed.
    /// </summary>
    public GameObject[] zzzzzz;
    /// <summary>
    /// laughter and trombone are set once their source is switched on; from then on Update moves
    /// that source's volume every frame.
    /// </summary>
    private bool crossFadeMusic = false, laughter = false, trombone = false;
    protected override void Awake()
    {
        // Registers this object as GameController.instance, which UseFunElements reads for the
        // train list and the pause state.
        instance = this;
        gameOver = false;
        fireworksSound = Resources.Load<AudioClip>("Sounds/NonLanguage/Fireworks");
        goSourceEffectWin = Resources.Load<GameObject>("Effects");
        screams = new List<AudioClip>();
        laughters = new List<AudioClip>();
        dudkas = new List<AudioClip>();
        // Sorts the clips by name substring. A name holding several of the substrings goes into
        // several lists, and a name holding none goes into no list.
        foreach (AudioClip item in Resources.LoadAll<AudioClip>("Sounds/SFX"))
        {
            if (item.name.Contains("kriki"))
            {
                screams.Add(item);
            }
            if (item.name.Contains("smex"))
            {
                laughters.Add(item);
            }
            if (item.name.Contains("dydka"))
            {
                dudkas.Add(item);
            }
        }
        backgroundMusic = Resources.Load<AudioClip>("Sounds/SFX/Loop 6 song");
    }

    void Start()
    {
        // Sort orders step by 20 within each group. With five entries, row3 gets 20 to 100 and
        // row2 gets 120 to 200; the stage starts at 200 and row1 at 240.
        InitLayers(scene, 200);
        InitLayers(row1, 240);
        InitLayers(row2, 120);
        InitLayers(row3, 20);
        foreach (GameObject o in zzzzzz)
        {
            // A random normalized start time keeps the loops from running in step.
            o.GetComponent<Animator>().Play("Zzzzzzz_anim", 0, Random.Range(0f, 1f));
        }
        StartCoroutine(Process());
    }

    /// <summary>
    /// Gives arr[i] the order startLayer + 20 × i, keyed by the object's name. For example,
    /// startLayer 120 gives 120, 140, 160 and so on.
    /// </summary>
    private void InitLayers(PlayerController[] arr, int startLayer = 20)
    {
        int i = 0;
        int currentLayer = startLayer;
        while (i < arr.Length)
        {
            StaticParams.SetOrderInLayer(arr[i].name, currentLayer);
            i++;
            currentLayer += 20;
        }
    }

    IEnumerator Process()
    {
        for (int i = 0; i < row1.Length; i++)
        {
            // The sitIdle flag holds the Animator in the sitting state, and the random start time
            // staggers the loops.
            row1[i].animPlayer.SetBool("sitIdle", true);
            row1[i].animPlayer.Play("idle_sit", 0, Random.Range(0f, 1f));
        }
        for (int i = 0; i < row2.Length; i++)
        {
            row2[i].animPlayer.SetBool("sitIdle", true);
            row2[i].animPlayer.Play("idle_sit", 0, Random.Range(0f, 1f));
        }
        for (int i = 0; i < row3.Length; i++)
        {
            row3[i].animPlayer.SetBool("sitIdle", true);
            row3[i].animPlayer.Play("idle_sit", 0, Random.Range(0f, 1f));
        }
        for (int i = 0; i < scene.Length; i++)
        {
            scene[i].animPlayer.Play("idle_stand", 0, Random.Range(0f, 1f));
        }
        // Replaces the idle_stand just given to the performer at index 2.
        scene[2].animPlayer.Play("baraban_idle");

        // Chosen spectators get the skuka idles. The "3statika" variant always starts from the
        // beginning, and the others start at a random point.
        row1[1].animPlayer.Play("Idle_skuka", 0, Random.Range(0f, 1f));
        row1[3].animPlayer.Play("Idle_skuka_2", 0, Random.Range(0f, 1f));
        row2[0].animPlayer.Play("Idle_skuka_3statika");
        row2[3].animPlayer.Play("Idle_skuka", 0, Random.Range(0f, 1f));
        row2[4].animPlayer.Play("Idle_skuka_3statika");
        row3[1].animPlayer.Play("Idle_skuka_2", 0, Random.Range(0f, 1f));
        row3[2].animPlayer.Play("Idle_skuka_3statika");
        row3[4].animPlayer.Play("Idle_skuka_2", 0, Random.Range(0f, 1f));

        mayorController.animPlayer.SetBool("IdleTalking", true);

        // At 3 s the trombone starts only if sounds are enabled. Play starts the train whatever
        // the sound setting is.
        yield return new WaitForSeconds(3f);
        if (GameSettings.IsSoundsEnabled())
        {
            tromboneMusic.gameObject.SetActive(true);
            trombone = true;
        }
        Play();
        yield return new WaitForSeconds(2f);
        if (GameSettings.IsSoundsEnabled())
        {
            laughterMusic.gameObject.SetActive(true);
            laughter = true;
        }
        yield return new WaitForSeconds(1f);
        // At 6 s the mayor stops talking, and his voice source is stopped along with the
        // animation.
        mayorController.animPlayer.SetBool("IdleTalking", false);
        mayorController.animPlayer.Play("idle_stand");
        mayorVoice.Stop();
        yield return new WaitForSeconds(3f);
        // From 9 s the rows react in a staggered wave, half a second apart. Some spectators fire
        // fun1, fun2 or fun3 triggers, others switch to sitting, and the objects in zzzzzz are
        // switched off one by one.
        row1[0].animPlayer.SetTrigger("fun2");

        row1[2].animPlayer.SetBool("sitIdle", true);
        row1[2].animPlayer.Play("idle_sit", 0, Random.Range(0f, 1f));
        row1[1].animPlayer.SetTrigger("fun3");
        yield return new WaitForSeconds(0.5f);
        row1[3].animPlayer.SetTrigger("fun2");
        
        zzzzzz[0].SetActive(false);
        row2[0].animPlayer.SetTrigger("fun3");
        zzzzzz[1].SetActive(false);
        row2[1].animPlayer.SetBool("sitIdle", true);
        row2[1].animPlayer.Play("idle_sit", 0, Random.Range(0f, 1f));
        // новый джаз на сцене
        scene[0].animPlayer.Play("Dudka_1");
        scene[1].animPlayer.Play("dudka_saksofon_1");
        scene[2].animPlayer.Play("baraban");
        scene[3].animPlayer.Play("Dudka_1 0");
        scene[4].animPlayer.Play("Dudka_1 0 0");

        yield return new WaitForSeconds(0.5f);
        row2[2].animPlayer.SetTrigger("fun2");
        row2[3].animPlayer.SetTrigger("fun3");
        yield return new WaitForSeconds(0.5f);
        row2[4].animPlayer.SetTrigger("fun1");
        
        row3[0].animPlayer.SetBool("sitIdle", true);
        row3[0].animPlayer.Play("idle_sit", 0, Random.Range(0f, 1f));
        yield return new WaitForSeconds(0.5f);
        row3[1].animPlayer.SetTrigger("fun3");
        row3[2].animPlayer.SetTrigger("fun1");
        zzzzzz[2].SetActive(false);
        yield return new WaitForSeconds(0.5f);
        row3[4].animPlayer.Play("Idle_skuka_Radost3", 0, Random.Range(0f, 1f));
        row3[4].animPlayer.SetTrigger("fun3");
        // Totals about 26.5 s of waits from Start before the menu switch; the scene relies on an
        // object named "Pepa" existing.
        yield return new WaitForSeconds(5f);
        GameObject.Find("Pepa").GetComponent<PlayerController>().TalkDelayed("hp-27");

        yield return new WaitForSeconds(10f);
        // Clears the StaticParams music flag before the main menu loads.
        StaticParams.isMusic = false;
        SceneLoader.SwitchToScene(OBTAVEL.Scenes.MainMenu);
    }

    /// <summary>
    /// Left empty: Update calls it every frame in the play or win state, and this scene ends only
    /// when Process runs out.
    /// </summary>
    protected override void CheckGameState()
    {

    }

    protected override void Update()
    {
        if (laughter)
        {
            // Each frame closes 0.5 × deltaTime of the gap to 0.2. At 60 fps, starting from 1.0,
            // the first step is 0.8 × 0.0083, about 0.0067.
            laughterMusic.volume = Mathf.Lerp(laughterMusic.volume, 0.2f, Time.deltaTime * 0.5f);
        }
        if (trombone)
        {
            // The trombone closes the gap to 0.6 twice as fast, at deltaTime per frame.
            tromboneMusic.volume = Mathf.Lerp(tromboneMusic.volume, 0.6f, Time.deltaTime);
        }
        if ((currentGameState == CurrentGameState.play || currentGameState == CurrentGameState.win)
            && currentGameState != CurrentGameState.pause)
        {
            PlayerDirectionWorker();
            CheckNearestPlayers();
            CheckGameState();
        }
        else
        {
            // In every other state, every player is stopped each frame.
            StopAllPlayers();
        }
    }

    /// <summary>
    /// Order matters here. LoadPlayers fills list_TrainPlayers before the walk loop runs. The scan
    /// for all PlayerControllers runs after it, so any clones LoadPlayers creates are included.
    /// </summary>
    protected override void Play()
    {
        list_AllPlayersInScene.Clear();
        list_TrainPlayers.Clear();
        LoadPlayers();
        list_LayerElements.Clear();
        foreach (LayerWorker item in FindObjectsOfType<LayerWorker>())
        {
            list_LayerElements.Add(item);
        }
        currentWalkStateDir = CurrentWalkStateDir.right;
        currentGameState = CurrentGameState.play;
        foreach (PlayerController item in list_TrainPlayers)
        {
            // Each train member walks right and is marked as in the train.
            item.Walk(30f, 0f);
            item.amIInTrain = true;
        }

        foreach (PlayerController item in FindObjectsOfType<PlayerController>())
        {
            list_AllPlayersInScene.Add(item);
        }
        PlayerController.OnFunElementGet += PlayerController_OnFunElementGet;
        StartCoroutine("LayerWork");

        FunElementsGlobalController.instance.Start_FunElementsWorker();
    }

    /// <summary>
    /// Starts two rounds of screams, then copies the train list so the loop keeps its own snapshot
    /// during the waits. It walks the snapshot from last to first, and each member still in the
    /// train plays the animation stored under "LastFunElement" (default "Dudka"). While the game is
    /// paused, it waits before starting each member.
    /// </summary>
    IEnumerator UseFunElements()
    {
        StartCoroutine(ScreamSounds(2));
        List<PlayerController> lisc_pcTemp = new List<PlayerController>();
        foreach (PlayerController item in GameController.instance.list_TrainPlayers)
        {
            lisc_pcTemp.Add(item);
        }
        for (int i = lisc_pcTemp.Count - 1; i >= 0; i--)
        {
            if (lisc_pcTemp[i].amIInTrain == true)
            {
                yield return new WaitWhile(() =>
                {
                    if(GameController.instance.currentGameState == CurrentGameState.pause)
                    {
                        return true;
                    }
                    return false;
                });
                lisc_pcTemp[i].animPlayer.Play(PlayerPrefs.GetString("LastFunElement", "Dudka"));
                // The Dudka element also plays a random dudka sound.
                if(PlayerPrefs.GetString("LastFunElement", "Dudka") == "Dudka")
                {
                    RandomDudka();
                }
                // The gap to the next member is the clip length capped at 1 s, plus 1 s. A 2.4 s
                // clip gives a 2 s gap, and a 0.5 s clip gives 1.5 s.
                float animTime = lisc_pcTemp[i].animPlayer.GetCurrentAnimatorStateInfo(0).length;
                Debug.Log("animTime: " + animTime);
                if(animTime > 1f)
                {
                    animTime = 1f;
                }
                yield return new WaitForSeconds(animTime + 1f);
            }
        }
    }

    /// <summary>
    /// Plays one random scream per train member per iteration, 1 s apart. The member count is read
    /// again on each pass. With 3 members and 2 iterations, that is 6 screams over 6 s.
    /// </summary>
    IEnumerator ScreamSounds(int iterations)
    {
        for (int i = 0; i < iterations; i++)
        {
            for (int p = list_TrainPlayers.Count - 1; p >= 0; p--)
            {
                RandomScream();
                yield return new WaitForSeconds(1f);
            }
        }
    }

    /// <summary>
    /// Saved data uses two PlayerPrefs keys: the count under "&lt;scene&gt;_countPlayersSaved" and
    /// each prefab name under "lvl_&lt;scene&gt;&lt;i&gt;". If no count is saved, George and Pepa
    /// from the scene form a two-member train, with Pepa as the main player.
    /// </summary>
    protected override void LoadPlayers()
    {
        Vector2 startPoint = GameObject.Find("StartPoint").transform.position;

        string nextLevel = SceneLoader.GetStringCurrentScene();
        int countPlayersSaved = PlayerPrefs.GetInt(nextLevel + "_countPlayersSaved");
        if (countPlayersSaved > 0)
        {
            int order = 0;
            for (int i = 0; i < countPlayersSaved; i++)
            {
                
                GameObject current = Resources.Load<GameObject>("Players/" + PlayerPrefs.GetString("lvl_" + nextLevel + i));
                // Clones line up to the left of StartPoint, at distanceBetweenPlayers × (count −
                // order). With 3 players and a spacing of 1, they land at x−3, x−2 and x−1.
                GameObject newPlayer = Instantiate(current, new Vector3((startPoint.x - distanceBetweenPlayers * (countPlayersSaved - order)), startPoint.y), Quaternion.identity);
                // Drops the "(Clone)" suffix Unity adds, so the object carries the prefab's name.
                newPlayer.name = current.name;
                // The last saved entry, the one nearest StartPoint, becomes the main player.
                if (i == countPlayersSaved - 1)
                {
                    newPlayer.GetComponent<PlayerController>().isMainPlayer = true;
                    mainPlayer = newPlayer.GetComponent<PlayerController>();
                }
                newPlayer.GetComponent<PlayerController>().amIInTrain = true;
                newPlayer.GetComponent<PlayerController>().mySnakeNumber = order;
                newPlayer.GetComponent<PlayerController>().iAmFreeAndCanBeTaken = false;
                list_TrainPlayers.Add(newPlayer.GetComponent<PlayerController>());
                order++;
            }
        }
        else
        {
            PlayerController pc;
            pc = GameObject.Find("George").GetComponent<PlayerController>();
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
}
