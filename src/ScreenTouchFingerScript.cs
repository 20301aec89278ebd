/*
 * Turns a one-finger drag into a gesture label. Update samples the touch each time it has moved
 * more than step world units and compares each new segment with a reference segment. When the turn
 * exceeds testAngle after enough samples, it records a corner, classifies the net travel since the
 * previous corner with DirectionDetect, and appends that token to gestDir. LateUpdate adds a final
 * token on lift, then TestGestures matches gestDir against GestureData.gestPack and shows the key
 * in myText. Corner dots are parented to ballsGroup, which is destroyed after three seconds or at
 * the next touch.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScreenTouchFingerScript : MonoBehaviour
{
    public GameObject particlePrefab;
    public GameObject redDotPrefab;
    public GameObject blueDotPrefab;

    public int step;

    public float testAngle;
    List<float> angles;

    public List<GameObject> redBalls;
    List<GameObject> blueBalls;

    GameObject particle;
    bool isTouched;

    Vector3 particlesPosition;

    Vector2 mousePos;

    Vector2 startPos;
    Vector2 finPos;

    Vector2 _vectorStart;
    Vector2 _vectorFin;

    List<Vector3> positionData;

    public List<string> gestDirections;
    public string gestDir;

    Vector2 AngleStart;
    Vector2 AngleFin;
    Vector2 AngleNorm;

    float poleAngle;

    GameObject ballsGroup;

    /// <summary>
    /// Samples since the last corner, set to 1 at touch start. A corner needs more than 4, and lift
    /// adds a final token only when it is above 1.
    /// </summary>
    int blueCount;

    public Text myText;

    // Start is called before the first frame update
    void Start()
    {
        GestureData.AddData();
        isTouched = false;

        positionData = new List<Vector3>();
        angles = new List<float>();
        gestDirections = new List<string>();

        redBalls = new List<GameObject>();
        blueBalls = new List<GameObject>();

        blueCount = 0;

        gestDir = null;
        myText.text = string.Empty;

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.touchCount != 0)
        {
            mousePos = FindCurrentPosition();

            particlesPosition = FindCurrentPosition();

            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                myText.text = string.Empty;

                CleanScreen();

                // Fresh container for this stroke's dots. CleanScreen has just destroyed the
                // previous one, even if its delayed destroy had not yet run.
                ballsGroup = new GameObject();

                startPos = FindCurrentPosition();

                particle = Instantiate(particlePrefab, particlesPosition, Quaternion.identity);
                particle.GetComponent<ParticleSystem>().Play();

                redBalls.Add(Instantiate(redDotPrefab, particlesPosition, Quaternion.identity));

                AngleStart = FindCurrentPosition();
                blueCount = 1;

                gestDir = string.Empty;
            }

            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                particle.transform.position = particlesPosition;

                if (Vector2.Distance(startPos, mousePos) > step)
                {
                    finPos = FindCurrentPosition();

                    positionData.Add(particlesPosition);

                    blueCount++;

                    // The first sample of a stroke only sets the reference segment. The return
                    // ends this frame's Update after startPos has been advanced.
                    if (_vectorStart == Vector2.zero)
                    {


                        _vectorStart = FindVector(startPos, finPos);
                        startPos = finPos;

                        return;
                    }


                    _vectorFin = FindVector(startPos, finPos);

                    // This is the sample before the one just added, so the dot sits where the turn
                    // began. At least two samples exist here, because the first one returned
                    // above.
                    Vector3 pos = positionData[positionData.Count - 2];

                    float tempAngle = Vector2.Angle(_vectorStart, _vectorFin);

                    // _vectorStart changes only at a corner, so tempAngle is the deviation from
                    // the reference segment, not from the previous sample.
                    if (tempAngle > testAngle && blueCount > 4)
                    {

                        angles.Add(tempAngle);

                        AngleFin = FindCurrentPosition();

                        AngleNorm = FindVector(AngleStart, AngleFin);

                        // AngleNorm is start minus end, the reversed travel, so its angle from
                        // left equals the travel angle from right. Cross z is minus its y, which
                        // is negative when travel points down, and the 360 flip then maps 0–180
                        // onto 180–360. For example, travel (0,-1) gives 90 and then 270 (Dn), and
                        // travel (1,1) gives 45 (UpR).
                        poleAngle = Vector2.Angle(Vector2.left, AngleNorm);
                        if (Vector3.Cross(Vector2.left, AngleNorm).z < 0)
                        {
                            poleAngle = 360 - poleAngle;
                        }

                        redBalls.Add(Instantiate(redDotPrefab, pos, Quaternion.identity));

                        DirectionDetect(poleAngle);

                        _vectorStart = _vectorFin;

                        AngleStart = AngleFin;
                        blueCount = 0;

                    }



                    startPos = finPos;

                }
            }

        }
    }

    private void LateUpdate()
    {
        if (Input.touchCount != 0)
        {

            if (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled)
            {
                particle.GetComponent<ParticleSystem>().Stop();

                // A bare tap leaves blueCount at 1, so no token is added and gestDir stays empty.
                if (blueCount > 1)
                {


                    redBalls.Add(Instantiate(redDotPrefab, mousePos, Quaternion.identity));

                    AngleFin = FindCurrentPosition();

                    AngleNorm = FindVector(AngleStart, AngleFin);


                    poleAngle = Vector3.Angle(Vector2.left, AngleNorm);
                    if (Vector3.Cross(Vector2.left, AngleNorm).z < 0)
                    {
                        poleAngle = 360 - poleAngle;
                    }


                    DirectionDetect(poleAngle);
                }

                angles.Clear();

                positionData.Clear();



                _vectorStart = Vector2.zero;

                TestGestures();


                AngleStart = AngleFin;



                foreach (var gm in redBalls)
                {
                    gm.transform.SetParent(ballsGroup.transform);
                }
                foreach (var gm in blueBalls)
                {
                    gm.transform.SetParent(ballsGroup.transform);
                }

                // The delays keep the particle trail and dots visible. Destroying ballsGroup also
                // destroys the dots parented to it, so the cleared lists need not track them.
                Destroy(particle, 3.0f);

                redBalls.Clear();
                blueBalls.Clear();

                Destroy(ballsGroup, 3.0f);
            }
        }
    }


    Vector2 FindCurrentPosition()
    {
        return Camera.main.ScreenToWorldPoint(new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y));
    }

    Vector2 FindVector(Vector2 vec1, Vector2 vec2)
    {
        // Returns vec1 minus vec2. Callers pass start then end, so the result points backward
        // along travel, which leaves Vector2.Angle between two such vectors unchanged.
        return new Vector2(vec1.x - vec2.x, vec1.y - vec2.y);
    }


    void DirectionDetect(float angle)
    {
        string direction = "_";
        // Eight 45-degree sectors centred on the compass directions, with bounds at whole degrees.
        // For example, 30 gives UpR and 340 gives R.
        if((angle >= 338 && angle <= 360) || (angle >= 0 && angle < 22))
            {
            direction = "R";
        }
        else if (angle >= 22 && angle < 67)
        {
            direction = "UpR";
        } 
        else if (angle >= 67 && angle < 112)
        {
            direction = "Up";
        }
        else if (angle >= 112 && angle < 157)
        {
            direction = "UpL";
        }
        else if (angle >= 157 && angle < 202)
        {
            direction = "L";
        } 
        else if (angle >= 202 && angle < 247)
        {
            direction = "DnL";
        } 
        else if (angle >= 247 && angle < 292)
        {
            direction = "Dn";
        } 
        else if (angle >= 292 && angle < 338)
        {
            direction = "DnR";
        }
     

        gestDirections.Add(direction);

        // gestDir keeps every token, repeats included, and only gestDir is matched.
        gestDir += "_" + direction;

        if (gestDirections.Count > 1)
        {
            // Two corners in a row share a direction. The earlier corner's dot is second-last,
            // because both callers add the new dot before calling here, so that earlier dot is
            // removed.
            if(gestDirections[gestDirections.Count - 2] == gestDirections[gestDirections.Count - 1])
            {
                gestDirections.RemoveAt(gestDirections.Count - 2);

                GameObject gm = redBalls[redBalls.Count - 2];

                gm.name = "Red";

                redBalls.RemoveAt(redBalls.Count - 2);

                Destroy(gm);

            }
        }

    }


    void TestGestures()
    {
        foreach (var gest in GestureData.gestPack)
        {
            // Exact equality against every entry. When several keys match, each is logged and the
            // label keeps the last one.
            if (gestDir == GestureData.gestPack[gest.Key])
            {
                print(gest.Key);
                myText.text = gest.Key;
            }
        }
    }

    public void CleanScreen()
    {
        gestDirections.Clear();

        Destroy(particle);

        redBalls.Clear();
        blueBalls.Clear();

        Destroy(ballsGroup);

    }

}
