/*
 * Moves a camera in LateUpdate so it trails a followed player, panning only along the axis of the
 * walk direction that GameController reports. Nothing moves until SetFollowPoint has been called
 * and move is set to true. SetSpeed changes how quickly the camera closes the gap. Start also
 * places two empty child objects at fixed screen fractions converted to world space.
 */
using UnityEngine;
using DG.Tweening;

public class CameraMoveController : MonoBehaviour
{

    public static CameraMoveController instance;

    Transform posCamBorder_DOWN_LEFT;
    Transform posCamBorder_UP_RIGHT;

    Transform followPoint = null;

    public bool move = false;

    int counter = 0;
    bool doMoveX = false;
    bool doMoveY = false;

    /// <summary>
    /// Holds two limits: x is the left stop and y is the top stop of the camera's travel.
    /// </summary>
    public Vector2 maxUPposLeft = new Vector2(-2.03f, -0.8f);
    /// <summary>
    /// Holds two limits: x is the right stop and y is the bottom stop. LateUpdate compares the
    /// camera's current position with these before each step.
    /// </summary>
    public Vector2 maxDownPosRight = new Vector2(13.17f, -9.2f);

    public float speed = 1f;

    private void Awake()
    {
        instance = this;
    }
    void Start()
    {
        GameObject go0 = new GameObject();
        go0.transform.parent = this.transform;
        go0.transform.position = GetComponent<Camera>().ScreenToWorldPoint(new Vector3(Screen.width * 0.4f, Screen.height * 0.3f, 0f));
        go0.name = "posCamBorder_DOWN_LEFT";
        posCamBorder_DOWN_LEFT = go0.transform;

        GameObject go1 = new GameObject();
        go1.transform.parent = this.transform;
        go1.transform.position = GetComponent<Camera>().ScreenToWorldPoint(new Vector3(Screen.width * 0.6f, Screen.height * 0.55f, 0f));
        go1.name = "posCamBorder_UP_RIGHT";
        posCamBorder_UP_RIGHT = go1.transform;
    }

    void LateUpdate()
    {
        counter++;
        if (followPoint != null && move)
        {
            if (GameController.currentWalkStateDir == CurrentWalkStateDir.left)
            {
                // The camera aims 5 units ahead of the player in the walking direction and lerps
                // by deltaTime*speed each frame. At 60 fps with speed 1, that covers about 1/60 of
                // the remaining gap per frame. Every branch pins z to -10.
                if (this.transform.position.x > maxUPposLeft.x) {
                    transform.position = Vector3.Lerp(transform.position, new Vector3(followPoint.position.x - 5f, transform.position.y, -10),  Time.deltaTime * speed);
                }
            }

            if (GameController.currentWalkStateDir == CurrentWalkStateDir.right)
            {
                if (this.transform.position.x < maxDownPosRight.x)
                {
                    transform.position = Vector3.Lerp(transform.position, new Vector3(followPoint.position.x + 5f, transform.position.y, -10), Time.deltaTime * speed);
                }
            }

            if (GameController.currentWalkStateDir == CurrentWalkStateDir.up)
            {
                if (this.transform.position.y < maxUPposLeft.y)
                {
                    // Vertical moves lead the player by 3 units instead of 5 and keep the current
                    // x.
                    transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, followPoint.position.y + 3f, -10), Time.deltaTime * speed);
                }
            }

            if (GameController.currentWalkStateDir == CurrentWalkStateDir.down)
            {
                if (this.transform.position.y > maxDownPosRight.y)
                {
                    transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, followPoint.position.y - 3f, -10), Time.deltaTime * speed);
                }
            }
        }
    }

    public void SetFollowPoint(PlayerController _pc)
    {
        this.followPoint = _pc.transform;
    }

    public void SetSpeed(float _speed)
    {
        speed = _speed;
    }

}
