using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using OBTAVEL;

/// <summary>
/// Base of the level scenes: the train of players led by the main player, its turns, picking up
/// free players, the level's sounds, and leaving through the exit door to the next scene. Each
/// scene sets up its own clips and players (Awake, LoadPlayers) and runs its own frame (Update).
/// </summary>
public abstract class GameController : MonoBehaviour
{
    public static GameController instance;

    public static CurrentWalkStateDir currentWalkStateDir;

    /// <summary>
    /// Points of the whole game, kept between scenes.
    /// </summary>
    public static int score;

    public CurrentGameState currentGameState;

    /// <summary>
    /// Animation speed of the players: 3 plays their animations at normal speed.
    /// </summary>
    public float speed = 3f;

    public Scenes nextScene;

    /// <summary>
    /// Gap kept between neighbours in the train, in world units.
    /// </summary>
    public float distanceBetweenPlayers = 2f;

    public string textGui2;

    public int keysCollected;

    /// <summary>
    /// The train from its tail to its head: the main player is the last one.
    /// </summary>
    public List<PlayerController> list_TrainPlayers = new List<PlayerController>();

    protected List<PlayerController> list_AllPlayersInScene = new List<PlayerController>();

    protected List<LayerWorker> list_LayerElements = new List<LayerWorker>();

    protected PlayerController mainPlayer;

    protected AudioClip backgroundMusic;
    protected AudioClip fireworksSound;
    protected GameObject goSourceEffectWin;
    protected bool gameOver;
    protected int exitCounter;

    protected List<AudioClip> screams = new List<AudioClip>();
    protected List<AudioClip> laughters = new List<AudioClip>();
    protected List<AudioClip> dudkas = new List<AudioClip>();

    /// <summary>
    /// How far one walk order sends the main player, as Play's first walk does.
    /// </summary>
    private const float walkDistance = 30f;

    /// <summary>
    /// Seconds between the game over and the restart of the scene.
    /// </summary>
    private const float restartDelay = 1.5f;

    /// <summary>
    /// Positions the main player has passed, oldest first; the chained players walk along it.
    /// </summary>
    private readonly List<Vector2> trail = new List<Vector2>();
    private PlayerController trailLeader;

    protected abstract void Awake();

    protected abstract void Update();

    protected abstract void Play();

    protected abstract void LoadPlayers();

    protected abstract void CheckGameState();

    /// <summary>
    /// Keeps the main player walking in currentWalkStateDir and has each chained player follow the
    /// one ahead of it along the same path, distanceBetweenPlayers apart.
    /// </summary>
    protected void PlayerDirectionWorker()
    {
        if (mainPlayer == null || !list_TrainPlayers.Contains(mainPlayer))
        {
            return;
        }
        if (!mainPlayer.WalkCheck())
        {
            WalkMainPlayer();
        }

        int head = list_TrainPlayers.IndexOf(mainPlayer);
        if (trailLeader != mainPlayer)
        {
            // A new train starts its path through the players' own places, tail to head.
            trail.Clear();
            trailLeader = mainPlayer;
            for (int i = 0; i < head; i++)
            {
                trail.Add(list_TrainPlayers[i].transform.position);
            }
        }
        Vector2 headPos = mainPlayer.transform.position;
        if (trail.Count == 0 || trail[trail.Count - 1] != headPos)
        {
            trail.Add(headPos);
        }

        // Aiming a little ahead of its place keeps a follower walking at the main player's pace
        // instead of stopping at its place every frame.
        float lead = Mathf.Max(0.25f, 2f * mainPlayer.walkSpeed * Time.deltaTime);
        for (int i = head - 1; i >= 0; i--)
        {
            PlayerController p = list_TrainPlayers[i];
            Vector2 aim = PointOnTrail((head - i) * distanceBetweenPlayers - lead);
            Vector2 pos = p.transform.position;
            if (Vector2.Distance(pos, aim) < 0.9f * lead)
            {
                // Ahead of its place (it cut a corner): it waits for the train to catch up.
                p.WalkPause();
            }
            else
            {
                p.Walk(aim.x - pos.x, aim.y - pos.y);
            }
        }
        TrimTrail((head + 1) * distanceBetweenPlayers);
    }

    /// <summary>
    /// The point of the trail back along it from the main player.
    /// </summary>
    private Vector2 PointOnTrail(float back)
    {
        int last = trail.Count - 1;
        if (back <= 0f)
        {
            return trail[last];
        }
        for (int i = last; i > 0; i--)
        {
            float segment = Vector2.Distance(trail[i], trail[i - 1]);
            if (back <= segment)
            {
                return Vector2.Lerp(trail[i], trail[i - 1], back / segment);
            }
            back -= segment;
        }
        return trail[0];
    }

    /// <summary>
    /// Forgets the part of the trail further back than length.
    /// </summary>
    private void TrimTrail(float length)
    {
        float passed = 0f;
        for (int i = trail.Count - 1; i > 0; i--)
        {
            passed += Vector2.Distance(trail[i], trail[i - 1]);
            if (passed > length)
            {
                trail.RemoveRange(0, i - 1);
                return;
            }
        }
    }

    private void WalkMainPlayer()
    {
        Vector2 dir = Vector2.zero;
        switch (currentWalkStateDir)
        {
            case CurrentWalkStateDir.right: dir = new Vector2(1f, 0f); break;
            case CurrentWalkStateDir.up: dir = new Vector2(0f, 1f); break;
            case CurrentWalkStateDir.left: dir = new Vector2(-1f, 0f); break;
            case CurrentWalkStateDir.down: dir = new Vector2(0f, -1f); break;
        }
        mainPlayer.Walk(dir.x * walkDistance, dir.y * walkDistance);
    }

    private void Turn(CurrentWalkStateDir dir)
    {
        currentWalkStateDir = dir;
        if (mainPlayer != null)
        {
            WalkMainPlayer();
        }
    }

    public void Up()
    {
        Turn(CurrentWalkStateDir.up);
    }

    public void Left()
    {
        Turn(CurrentWalkStateDir.left);
    }

    public void Down()
    {
        Turn(CurrentWalkStateDir.down);
    }

    public void Right()
    {
        Turn(CurrentWalkStateDir.right);
    }

    /// <summary>
    /// A free player the main player comes within distanceBetweenPlayers of joins the tail of the
    /// train.
    /// </summary>
    protected void CheckNearestPlayers()
    {
        if (mainPlayer == null)
        {
            return;
        }
        foreach (PlayerController p in list_AllPlayersInScene)
        {
            if (p == null || p == mainPlayer || p.amIInTrain || !p.iAmFreeAndCanBeTaken)
            {
                continue;
            }
            if (Vector2.Distance(mainPlayer.transform.position, p.transform.position) <= distanceBetweenPlayers)
            {
                p.amIInTrain = true;
                p.iAmFreeAndCanBeTaken = false;
                list_TrainPlayers.Insert(0, p);
                NumberTrain();
            }
        }
    }

    /// <summary>
    /// Numbers the train from its tail and points each player at the one ahead of it.
    /// </summary>
    private void NumberTrain()
    {
        for (int i = 0; i < list_TrainPlayers.Count; i++)
        {
            list_TrainPlayers[i].mySnakeNumber = i;
            list_TrainPlayers[i].pcNeighbor = i + 1 < list_TrainPlayers.Count ? list_TrainPlayers[i + 1] : null;
        }
    }

    /// <summary>
    /// Stops every walking player of the scene where it stands, keeping its way for later.
    /// </summary>
    protected void StopAllPlayers()
    {
        foreach (PlayerController p in list_AllPlayersInScene)
        {
            if (p != null && p.WalkCheck())
            {
                p.WalkPause(WalkDirection.none);
            }
        }
    }

    /// <summary>
    /// Sorts list_LayerElements by height as LayerController does: a LayerController on this
    /// object works on this scene's list.
    /// </summary>
    protected IEnumerator LayerWork()
    {
        LayerController layerController = GetComponent<LayerController>();
        if (layerController == null)
        {
            layerController = gameObject.AddComponent<LayerController>();
        }
        layerController.list_LayerElements = list_LayerElements;
        yield break;
    }

    private void PlayRandom(List<AudioClip> clips)
    {
        if (clips.Count > 0 && GameSettings.IsSoundsEnabled())
        {
            AudioSource.PlayClipAtPoint(clips[Random.Range(0, clips.Count)], transform.position, 0.5f);
        }
    }

    public void RandomScream()
    {
        PlayRandom(screams);
    }

    protected void RandomDudka()
    {
        PlayRandom(dudkas);
    }

    public void KeySound()
    {
        if (GameSettings.IsSoundsEnabled())
        {
            AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("Sounds/SFX/key"), transform.position, 0.5f);
        }
    }

    /// <summary>
    /// The sound of a fun element the main player picked up: a random laughter.
    /// </summary>
    protected void PlayerController_OnFunElementGet(FunElement fe)
    {
        PlayRandom(laughters);
    }

    /// <summary>
    /// The main player is out: the level is won, with fireworks.
    /// </summary>
    public virtual void PlayerController_OnDoorExitReached()
    {
        currentGameState = CurrentGameState.win;
        if (fireworksSound != null && GameSettings.IsSoundsEnabled())
        {
            AudioSource.PlayClipAtPoint(fireworksSound, transform.position, 0.5f);
        }
        if (goSourceEffectWin != null)
        {
            Instantiate(goSourceEffectWin, mainPlayer.transform.position, Quaternion.identity);
        }
    }

    /// <summary>
    /// Counts the train players out; when all are out, the train is saved for the next scene
    /// (LoadPlayers reads it there) and the next scene starts.
    /// </summary>
    public virtual void PlayerController_OnDoorExitReachedAnyPlayer()
    {
        exitCounter++;
        if (exitCounter == list_TrainPlayers.Count)
        {
            string level = nextScene.ToString();
            PlayerPrefs.SetInt(level + "_countPlayersSaved", list_TrainPlayers.Count);
            for (int i = 0; i < list_TrainPlayers.Count; i++)
            {
                PlayerPrefs.SetString("lvl_" + level + i, list_TrainPlayers[i].name);
            }
            PlayerPrefs.Save();
            PlayerController.OnFunElementGet -= PlayerController_OnFunElementGet;
            SceneLoader.SwitchToScene(nextScene);
        }
    }

    public void PlayerController_OnDoorEnterReachedAnyPlayer()
    {
        CutScene.entered = true;
    }

    /// <summary>
    /// The main player hit a border or an obstacle: every player stops, then the scene restarts.
    /// </summary>
    public void PlayerController_OnGameover()
    {
        if (gameOver)
        {
            return;
        }
        gameOver = true;
        currentGameState = CurrentGameState.pause;
        StartCoroutine(RestartScene());
    }

    private IEnumerator RestartScene()
    {
        yield return new WaitForSeconds(restartDelay);
        PlayerController.OnFunElementGet -= PlayerController_OnFunElementGet;
        SceneLoader.SwitchToScene(SceneLoader.GetCurrentScene());
    }

    /// <summary>
    /// The main player ran into pc: pc and the players behind it leave the train.
    /// </summary>
    public void PlayerController_OnSelfKick(PlayerController pc)
    {
        int index = list_TrainPlayers.IndexOf(pc);
        if (index < 0 || pc == mainPlayer)
        {
            return;
        }
        for (int i = 0; i <= index; i++)
        {
            list_TrainPlayers[i].LeaveSnake();
        }
        list_TrainPlayers.RemoveRange(0, index + 1);
        NumberTrain();
    }
}
