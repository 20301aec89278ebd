/*
 * Moves a character along a queue of world points, turning it to face each target, and reports its
 * trigger contacts to GameController. Walk replaces the route with one point, WalkAddQueue appends
 * a point and WalkInsertQueue puts one first. Update moves toward currentWalkQueueItem, drops it
 * on arrival and takes the list head next, until the list is empty. The TalkDelayed methods are
 * polled: the first call starts a clip and keeps its hash in soundHash, and later calls check that
 * hash. LeaveSnake sends a character off at triple speed, then restores its speed and availability
 * once it stops walking.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;

public class PlayerController : MonoBehaviour
{
    public delegate void DelFunElement(FunElement _fe);

    /// <summary>
    /// Raised when the main player, while in the train, touches a FunElement, before the element's
    /// own GetThisFunElement runs.
    /// </summary>
    public static event DelFunElement OnFunElementGet;

    public delegate void OnAnimationEvent();

    /// <summary>
    /// Raised each time CallAnimEnded runs.
    /// </summary>
    public static event OnAnimationEvent OnAnimationEnded;

    public PlayerType playerType;

    public Vector3 defaultPlayerSize;


    public Animator animPlayer;

    [HideInInspector] public float points = 0.0f;

    [HideInInspector] public Animator playerAnim;

    WalkAnimType currentWalkAnimType;

    int playerScore = 0;

    public bool isMainPlayer = false;
    public bool HasQueue = false;
    public bool amIInTrain = false; //это актуально только когда другие игроки подбираются, один я никуда не деваюсь
    public bool isDontDestroyOnLoad = false;
    public bool isDebug = false;

    /// <summary>
    /// Pending points; the head becomes the next target after the current one is reached.
    /// </summary>
    public List<WalkQueue> list_WalkQueue = new List<WalkQueue>();

    [System.Serializable]
    public class WalkQueue
    {
        public Vector2 targetPosition;
        public string pointName;
        public bool visited = false;
    }
    /// <summary>
    /// The point Update moves toward. It may be absent from list_WalkQueue, since Walk sets it
    /// without adding it, and then reaching it ends the walk.
    /// </summary>
    WalkQueue currentWalkQueueItem;





    public int mySnakeNumber; //уже не будет юзаться, потому что все на очереядх

    public PlayerController pcNeighbor; //мои соседи. предшественник - я - потомок <- соседи не ему, а мне. при удалении мой сосед сетится на НАЗНАЧЕННОГО когда одного из них удаляют и проверяется его длинна мало ли, то мой id ему заспойливаетст



    /// <summary>
    /// Counts turn points passed by the main player; TurnPoint3 only acts once this is non-zero.
    /// </summary>
    int turns = 0;

    int wayHash;

    /// <summary>
    /// Update only moves the character while this is true. Pausing keeps the route, and stopping
    /// clears it.
    /// </summary>
    bool walkNow = false;


    public bool iAmFreeAndCanBeTaken = true;//мой дефолт на свободу. но есть чуваки,
                                            //которые не будут так просто брошены


    //TRANSFORM
    //TRANSFORM
    Vector2 targetPosition;
    Vector2 targetPlayerSize;

    float distanseForScale;
    public float walkSpeed = 4.5f;
    //TRANSFORM
    //TRANSFORM



    void Awake()
    {
        playerAnim = GetComponent<Animator>();
        defaultPlayerSize = transform.localScale;
        targetPlayerSize = defaultPlayerSize;
        animPlayer = GetComponent<Animator>();

        // Only the 'other' type gets a random animation speed; Update leaves its speed alone.
        if (playerType == PlayerType.other)
        {
            animPlayer.speed = UnityEngine.Random.RandomRange(0.6f, 1.5f);
            StartCoroutine(ChangeAnimRandomSpeedOtherChars());
        }
    }

    IEnumerator ChangeAnimRandomSpeedOtherChars()
    {
        while(true)
        {
            animPlayer.speed = UnityEngine.Random.RandomRange(0.6f, 1.5f);
            // With integer arguments the wait is a whole 3, 4 or 5 seconds, because the upper
            // bound is excluded.
            yield return new WaitForSeconds(UnityEngine.Random.RandomRange(3, 6));
        }
    }

    void Update()
    {
        try
        {
            // Characters other than the 'other' type, which keep their random speed, follow the
            // game speed every frame. If it throws, for example with no GameController instance,
            // the exception is swallowed and the previous speed stays.
            if (playerType != PlayerType.other) animPlayer.speed = GameController.instance.speed / 3;

        }
        catch (Exception)
        {
        }
        if (walkNow)
        {
            // The animator bool is named after the walk animation enum value and is set again
            // every frame while walking.
            animPlayer.SetBool(currentWalkAnimType.ToString(), true);

            // MoveTowards never overshoots, so the exact-zero distance check below is reached. At
            // 60 fps with walkSpeed 4.5 the character moves 0.075 units a frame.
            transform.position = Vector2.MoveTowards(transform.position, currentWalkQueueItem.targetPosition, Time.deltaTime * walkSpeed);

            transform.localScale = Vector2.MoveTowards(transform.localScale, targetPlayerSize, Time.deltaTime / distanseForScale);


            if (Vector2.Distance(transform.position, currentWalkQueueItem.targetPosition) == 0)
            {
                // The Contains check is needed because a target set by Walk was never added to the
                // list.
                if (list_WalkQueue.Contains(currentWalkQueueItem))
                {
                    list_WalkQueue.Remove(currentWalkQueueItem);
                }
                if (list_WalkQueue.Count > 0)
                {
                    // The new head becomes the target but stays in the list until it is reached.
                    currentWalkQueueItem = list_WalkQueue[0];
                    AutoSetDirection(currentWalkQueueItem.targetPosition);
                }
                else
                {
                    walkNow = false;
                    animPlayer.SetBool(currentWalkAnimType.ToString(), false);
                }
            }
        }
    }

    /// <summary>
    /// Drops any route for one target offset from the current position, and resets the scale target
    /// to default. For example, from (2, 1), Walk(3, -1) heads to (5, 0).
    /// </summary>
    public void Walk(float _Xdistance, float _Ydistance)
    {
        targetPlayerSize = defaultPlayerSize;
        targetPosition = new Vector2(transform.position.x + _Xdistance, transform.position.y + _Ydistance);

        //BASIC AUTO ROTATION
        AutoSetDirection(targetPosition);

        // With the list empty, reaching this single point ends the walk.
        list_WalkQueue.Clear();

        walkNow = true;
        WalkQueue newQueue = new WalkQueue();
        newQueue.targetPosition = new Vector2(transform.position.x + _Xdistance, transform.position.y + _Ydistance);
        newQueue.pointName = newQueue.targetPosition.ToString();
        currentWalkQueueItem = newQueue;
    }

    public void WalkAddQueue(Vector2 _point)
    {
        walkNow = true;
        WalkQueue newQueue = new WalkQueue();
        newQueue.targetPosition = _point;
        newQueue.pointName = _point.ToString();
        // Only an empty queue makes the new point the target at once; otherwise the current target
        // is kept and the point waits its turn.
        if (list_WalkQueue.Count == 0)
        {
            targetPosition = _point;
            //BASIC AUTO ROTATION
            AutoSetDirection(targetPosition);
            currentWalkQueueItem = newQueue;
        }
        list_WalkQueue.Add(newQueue);
    }

    public void WalkInsertQueue(Vector2 _point)
    {
        walkNow = true;
        WalkQueue newQueue = new WalkQueue();
        newQueue.targetPosition = _point;
        newQueue.pointName = _point.ToString();
        if (list_WalkQueue.Count == 0)
        {
            targetPosition = _point;
            //BASIC AUTO ROTATION
            AutoSetDirection(targetPosition);
            currentWalkQueueItem = newQueue;
        }
        // At the front it becomes the next target after the current one. If the queue was empty,
        // it is both the target and the head.
        list_WalkQueue.Insert(0, newQueue);
    }

    public void WalkContinue()
    {
        walkNow = true;
    }

    /// <summary>
    /// Stops moving but keeps the route and current target, so WalkContinue resumes toward the same
    /// point. WalkDirection.none leaves the facing unchanged.
    /// </summary>
    public void WalkPause(WalkDirection _direction)
    {
        walkNow = false;

        if (_direction == WalkDirection.left)
        {
            transform.rotation = Quaternion.Euler(0, 180, 0);
        }
        else if (_direction == WalkDirection.right)
        {
            transform.rotation = Quaternion.Euler(0, 0, 0);
        }
        else if (_direction == WalkDirection.inverse)
        {
            // Inverse flips facing based on whether the y angle is exactly 0.
            if (transform.rotation.eulerAngles.y == 0)
            {
                transform.rotation = Quaternion.Euler(0, 180, 0);
            }
            else
            {
                transform.rotation = Quaternion.Euler(0, 0, 0);
            }
        }
        animPlayer.SetBool(currentWalkAnimType.ToString(), false);
    }
    
    /// <summary>
    /// Like the pause overload but also drops the route and target, so a new Walk or queue call is
    /// needed before walking again.
    /// </summary>
    public void WalkStop(WalkDirection _direction)
    {
        walkNow = false;

        list_WalkQueue.Clear();
        currentWalkQueueItem = null;

        if (_direction == WalkDirection.left)
        {
            transform.rotation = Quaternion.Euler(0, 180, 0);
        }
        else if (_direction == WalkDirection.right)
        {
            transform.rotation = Quaternion.Euler(0, 0, 0);
        }
        else if (_direction == WalkDirection.inverse)
        {
            if (transform.rotation.eulerAngles.y == 0)
            {
                transform.rotation = Quaternion.Euler(0, 180, 0);
            }
            else
            {
                transform.rotation = Quaternion.Euler(0, 0, 0);
            }
        }
        animPlayer.SetBool(currentWalkAnimType.ToString(), false);
    }

    /// <summary>
    /// Unlike the other overload, it changes neither the facing nor the walk animation bool.
    /// </summary>
    public void WalkPause()
    {
        walkNow = false;
    }

    /// <summary>
    /// Also refreshes the public HasQueue flag as a side effect.
    /// </summary>
    public bool AmIHaveQueue()
    {
        bool _result;
        if (list_WalkQueue.Count > 0)
        {
            HasQueue = true;
            _result = true;
        }
        else
        {
            HasQueue = false;
            _result = false;

        }
        return _result;
    }

    public bool WalkCheck()
    {
        return walkNow;
    }

    public void WalkSetWalkAnimType(WalkAnimType _wat)
    {
        currentWalkAnimType = _wat;
    }

    /// <summary>
    /// Faces right (y 0) only when the target is strictly to the right; an equal x turns the
    /// character to 180.
    /// </summary>
    void AutoSetDirection(Vector2 _targetPosition)
    {
        if (transform.position.x < _targetPosition.x)
        {
            transform.rotation = Quaternion.Euler(0, 0, 0);
        }
        else
        {
            transform.rotation = Quaternion.Euler(0, 180, 0);
        }
    }

    /// <summary>
    /// True only when layer 0 has played past its end, is not in a transition, and its state's
    /// short name hash equals the hash of the given name.
    /// </summary>
    public bool CheckAnim(string _animNameCompare)
    {
        if (animPlayer.GetCurrentAnimatorStateInfo(0).normalizedTime > 1 && !animPlayer.IsInTransition(0)) //если закончилась анимация
        {
            if (animPlayer.GetCurrentAnimatorStateInfo(0).shortNameHash == Animator.StringToHash(_animNameCompare))
            {
                return true;
            }
        }

        return false;
    }

    bool amITalkingSomethingNow = false;
    int soundHash = 0;
    /// <summary>
    /// Meant to be called repeatedly. The first call starts the delayed clip, and each call returns
    /// what IsThisClipEnded reports for the stored hash, setting IdleTalking to match. A false
    /// result resets soundHash to 0, so the next call starts the clip again.
    /// </summary>
    public bool TalkDelayed(string _clipName)
    {
        if (soundHash == 0)
        {
            soundHash = SoundEffectsController.Play_By_Name_Delayed(_clipName);
            amITalkingSomethingNow = true;
        }

        if (SoundEffectsController.IsThisClipEnded(soundHash))
        {
            animPlayer.SetBool("IdleTalking", true);
            return true;
        }
        else
        {
            animPlayer.SetBool("IdleTalking", false);
            soundHash = 0;
            return false;
        }
    }


    /// <summary>
    /// Same polling loop, but passes true to Play_By_Name_Delayed and leaves amITalkingSomethingNow
    /// untouched.
    /// </summary>
    public bool TalkDelayed(string _clipName, bool isStrongNameEqual)
    {
        if (soundHash == 0)
        {
            soundHash = SoundEffectsController.Play_By_Name_Delayed(_clipName, true);
        }

        if (SoundEffectsController.IsThisClipEnded(soundHash))
        {
            animPlayer.SetBool("IdleTalking", true);
            return true;
        }
        else
        {
            animPlayer.SetBool("IdleTalking", false);
            soundHash = 0;
            return false;
        }
    }

    /// <summary>
    /// Same loop with a random clip from the given names. All three overloads share soundHash, so
    /// mixing them on one character polls whichever clip started first.
    /// </summary>
    public bool TalkDelayed_RandomPhrase(string[] _clipName, bool isStrongNameEqual)
    {
        if (soundHash == 0)
        {
            soundHash = SoundEffectsController.StopAnd_Play_By_Name_Random(_clipName, isStrongNameEqual);
        }

        if (SoundEffectsController.IsThisClipEnded(soundHash))
        {
            animPlayer.SetBool("IdleTalking", true);
            return true;
        }
        else
        {
            animPlayer.SetBool("IdleTalking", false);
            soundHash = 0;
            return false;
        }
    }

    /// <summary>
    /// Contacts are told apart by name substring or tag. The first pair of checks notifies for any
    /// train member. The next chain acts on at most one case, in order, and turn points are then
    /// checked separately for the main player.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D coll)
    {
        GameController.instance.textGui2 = "Colliding: " + coll.name;


        //кто влетел на колладайдер в конце действия класса - ну те
        //куда врезался игрок
        if (coll.name.Contains("DoorExit") && amIInTrain)
        {
            GameController.instance.PlayerController_OnDoorExitReachedAnyPlayer();
        }
        else if (coll.name.Contains("DoorEnterCollider") && amIInTrain)
        {
            GameController.instance.PlayerController_OnDoorEnterReachedAnyPlayer();
        }

        // A main player in the train reaching DoorExit triggers both the any-player and the
        // main-player door notifications.
        if (coll.name.Contains("DoorExit") && isMainPlayer && amIInTrain)
        {
            GameController.instance.PlayerController_OnDoorExitReached();
        }
        else if ((coll.name.Contains("Border") || coll.tag == "Obstacle") && isMainPlayer)
        {
            Debug.Log("Colliding obstacle!");
            GameController.instance.PlayerController_OnGameover();
        }
        else if (coll.tag == "Player" && coll.GetComponent<PlayerController>().amIInTrain && isMainPlayer)
        {
            GameController.instance.PlayerController_OnSelfKick(coll.GetComponent<PlayerController>());
        }
        else if ((coll.name.Contains("Border") || coll.tag == "Obstacle") && !isMainPlayer && !iAmFreeAndCanBeTaken && !amIInTrain)
        {
            WalkStop(WalkDirection.none);
        }
        else if (coll.GetComponent<FunElement>() && isMainPlayer && amIInTrain)
        {
            GameObject _effect = Instantiate(Resources.Load<GameObject>("3D_Recovery_02"));//this new game object express your effect
            _effect.transform.position = this.transform.position; //here transformposition is player's position to or attachment of effect
            // The effect object is destroyed 4 seconds later.
            StartCoroutine(DestroyEffect(_effect));

            //blue звук когорый шлется из GameController на эвенте с функциональным элементом который сами игрок поднял
            OnFunElementGet(coll.GetComponent<FunElement>());


            coll.GetComponent<FunElement>().GetThisFunElement(this);
        }
        else if (coll.tag == "Key")
        {
            Debug.Log("KEY!");
            GameObject _effect = Instantiate(Resources.Load<GameObject>("3D_Recovery_02"));//this new game object express your effect
            _effect.transform.position = this.transform.position; //here transformposition is player's position to or attachment of effect
            StartCoroutine(DestroyEffect(_effect));
            coll.gameObject.SetActive(false);
            GameController.instance.keysCollected++;
            GameController.instance.KeySound();

            //red звук при взятии MainPlayer ключа
            StartCoroutine(FunElementsGlobalController.instance.ScreamSounds(1));

            KeysController.instance.SetKey();
        }

        if (isMainPlayer)
        {
            if (coll.name == "TurnPoint0")
            {
                GameController.instance.Up();
                turns++;
            }
            else if (coll.name == "TurnPoint1")
            {
                GameController.instance.Left();
                turns++;
            }
            else if (coll.name == "TurnPoint2")
            {
                GameController.instance.Down();
                turns++;
            }
            else if (coll.name == "TurnPoint3")
            {
                // The first pass through TurnPoint3 does nothing until another turn point has been
                // counted.
                if (turns != 0)
                {
                    GameController.instance.Right();
                    turns++;
                }
            }
            else if (coll.name == "ScarePoint")
            {
                CutScene.TeacherFall();
            }
        }


    }

    IEnumerator DestroyEffect(GameObject obj)//coroutine to destroy effect
    {
        yield return new WaitForSeconds(4);
        Destroy(obj);
    }

    /// <summary>
    /// Marks the character as not free and out of the train, then walks it to a random offset of up
    /// to 7 units on each axis at triple speed.
    /// </summary>
    public void LeaveSnake()
    {
        iAmFreeAndCanBeTaken = false;

        amIInTrain = false;

        WalkPause(WalkDirection.none);

        //stop queue
        list_WalkQueue.Clear();

        Walk(UnityEngine.Random.Range(-7f, 7f), UnityEngine.Random.Range(-7f, 7f));

        float _defaultSpeed = walkSpeed;

        walkSpeed = walkSpeed * 3;

        StartCoroutine(LeveSnakeDelayMet(_defaultSpeed));
    }

    /// <summary>
    /// Waiting to the end of the frame before WaitWhile means the wait covers the walk started by
    /// LeaveSnake. Speed and availability return only when that walk stops.
    /// </summary>
    IEnumerator LeveSnakeDelayMet(float defaultSpeed)
    {
        yield return new WaitForEndOfFrame();

        yield return new WaitWhile(() => walkNow);

        walkSpeed = defaultSpeed;

        iAmFreeAndCanBeTaken = true;
        animPlayer.Play("signature_move1");
    }

    public void Sit()
    {
        animPlayer.SetBool("sitIdle", true);
    }

    public void CallAnimEnded()
    {
        OnAnimationEnded();
    }

    /// <summary>
    /// Plays the animator state named after the element's type, then lets the element drop its
    /// score digit for this player.
    /// </summary>
    public void UseFunElementAction(FunElement _fe)
    {
        animPlayer.Play(_fe.currentFunElementType.ToString());

        _fe.DropScoreDigit(this);
    }

    /// <summary>
    /// Plays the loaded clip at the camera's position at half volume, only when sounds are enabled.
    /// </summary>
    public void PlaySFX(string path)
    {
        if (GameSettings.IsSoundsEnabled())
        {
            AudioSource.PlayClipAtPoint((AudioClip)Resources.Load(path), FindObjectOfType<Camera>().transform.position, 0.5f);
        }
    }
}
