/*
 * Turns a mouse drag into a string of compass directions and matches it against
 * GestureData.gestPack. While the button is held, a sample is taken each time the cursor moves
 * more than step world units, and each segment's direction is compared with a reference. A bend
 * over testAngle, after more than four samples, marks a corner with a red dot and appends the
 * direction of the stretch since the last corner. On release the last stretch is added, the string
 * (for example "_R_Up") is tested, and the particle and dots are destroyed 3 seconds later.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScreenTouchScript : MonoBehaviour
{
    //модели

    //партикл
    public GameObject particlePrefab;

    //красная точка
    public GameObject redDotPrefab;

    //синяя точка
    public GameObject blueDotPrefab;

    public int step; 
    public float testAngle;

    List<float> angles;

    //журнал красных точек
    public List<GameObject> redBalls;
    //журнал синих точек
    private List<GameObject> blueBalls;

    //партикл
    private GameObject particle;

    //нажатие
    private bool isTouched;

    //вектор позиции партикла
    private Vector3 particlesPosition;

    private Vector2 mousePos;
    //точка начала отсчета длины
    private Vector2 startPos;
    //точка финиша отрезка
    private Vector2 finPos;


    //стартовый вектор направления
    private Vector2 _vectorStart;
    //финишный век. дир.
    private Vector2 _vectorFin;

    //журнал позиций синих точек (для записи углов для агла)
    List<Vector3> positionData;

    //список направлений
    public List<string> gestDirections;
    public string gestDir;
    
    //начало искомого жеста
    private Vector2 AngleStart;

    //конец искомого жеста
    private Vector2 AngleFin;

    //норм вектор искомого жеста
    private Vector2 AngleNorm;

    //полярный угол
    private float poleAngle;

    //объект-родитель точек для сборки
    private GameObject ballsGroup;

    //глазик
    private int blueCount;

    public Text myText;

    // Use this for initialization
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
        // gestDir becomes an empty string on each press, so a finished stroke reads like "_R_Dn".
        gestDir = null;
        myText.text = string.Empty;  
    }

    // Update is called once per frame
    void Update()
    {
        mousePos = FindCurrentPosition();
        particlesPosition = FindCurrentPosition();
        if (Input.GetMouseButtonDown(0) && !isTouched)
        { 
            myText.text = string.Empty;
            // Destroys the previous stroke's leftovers at once, even if their 3-second delay has
            // not run out.
            CleanScreen();
            ballsGroup = new GameObject();
            isTouched = true;
            startPos = FindCurrentPosition();

            //инстант партикла
            particle =  Instantiate(particlePrefab, particlesPosition, Quaternion.identity);
            particle.GetComponent<ParticleSystem>().Play();

            //инстант красной точки
            redBalls.Add(Instantiate(redDotPrefab, particlesPosition, Quaternion.identity));
            //прилипание стартового вектора направления
            AngleStart = FindCurrentPosition();
            blueCount = 1;
            gestDir = string.Empty;
        }
        if (isTouched)
        {
            particle.transform.position = particlesPosition;  
            // startPos is the last sample rather than the press point, so each segment is at least
            // step units long.
            if (Vector2.Distance(startPos, mousePos) > step)
            {
                finPos = FindCurrentPosition();
                positionData.Add(particlesPosition);
                // Counts samples since the last corner: it starts at 1 on press and resets to 0 at
                // a corner, and a corner needs more than 4.
                blueCount++;
                // A zero vector means the stroke has no reference direction yet. The first sample
                // only sets it, without an angle test.
                if (_vectorStart == Vector2.zero)
                {
                    _vectorStart = FindVector(startPos, finPos);
                    startPos = finPos;
                }
                else
                {
                    _vectorFin = FindVector(startPos, finPos);
                    // This is safe because the first sample took the branch above, so at least two
                    // positions are stored. The corner dot goes at the sample before the current
                    // one.
                    Vector3 _previousPoint = positionData[positionData.Count - 2];
                    float angle = Vector2.Angle(_vectorStart, _vectorFin);
                    if (angle > testAngle && blueCount > 4)
                    {
                        angles.Add(angle);
                        AngleFin = FindCurrentPosition();
                        AngleNorm = FindVector(AngleStart, AngleFin);
                        // FindVector gives start minus end, the reverse of the motion, measured
                        // from the left axis. Moving right gives 0 ("R"), and moving up gives 90
                        // ("Up").
                        poleAngle = Vector2.Angle(Vector2.left, AngleNorm);
                        if (Vector3.Cross(Vector2.left, AngleNorm).z < 0)
                        {
                            // The cross product's z is minus the vector's y, so a reversed vector
                            // pointing up (downward motion) maps to 360 minus the angle. Moving
                            // down gives 270 ("Dn").
                            poleAngle = 360f - poleAngle;
                        }
                        redBalls.Add(Instantiate(redDotPrefab, _previousPoint, Quaternion.identity));
                        DirectionDetect(poleAngle);
                        // The bent direction becomes the new reference, and the next stretch
                        // measures from this corner.
                        _vectorStart = _vectorFin;
                        AngleStart = AngleFin;
                        blueCount = 0;
                    }
                }
                startPos = finPos;
            }
        }
        if (Input.GetMouseButtonUp(0) && isTouched)
        {
            particle.GetComponent<ParticleSystem>().Stop();
            isTouched = false;
            // The final stretch is recorded only if more than one sample followed the last corner.
            if (blueCount > 1)
            {
                redBalls.Add(Instantiate(redDotPrefab, mousePos, Quaternion.identity));
                AngleFin = FindCurrentPosition();
                AngleNorm = FindVector(AngleStart, AngleFin);
                poleAngle = Vector3.Angle(Vector2.left, AngleNorm);
                if (Vector3.Cross(Vector2.left, AngleNorm).z < 0)
                {
                    poleAngle = 360f - poleAngle;
                }
                DirectionDetect(poleAngle);
            }
            angles.Clear();
            positionData.Clear();
            // A zero reference makes the next stroke's first sample only set the direction.
            _vectorStart = Vector2.zero;
            TestGestures();
            AngleStart = AngleFin;
            foreach (GameObject point in redBalls)
            {
                point.transform.SetParent(ballsGroup.transform);
            }
            foreach (GameObject point in blueBalls)
            {
                point.transform.SetParent(ballsGroup.transform);
            }
            Destroy(particle,3);
            redBalls.Clear();
            blueBalls.Clear();
            Destroy(ballsGroup, 3);
        }
    }

    // находит позицию курсора в мировых коорд.
    private Vector2 FindCurrentPosition()
    {
        // A depth of 50 places the point on a plane 50 units in front of the camera, which matters
        // with a perspective camera.
        return Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 50));
    }
    //находит вектор по координатам
    private Vector2 FindVector(Vector2 vec1, Vector2 vec2)
    {
        // Points from the second argument to the first.
        return new Vector2(vec1.x - vec2.x, vec1.y - vec2.y);
    }
    //определяет направления пути 
    private void DirectionDetect(float angle)
    {
        string direction = "_";
            // Splits the circle into eight sectors about 45 degrees wide, centred on 0, 45, 90 and
            // so on. For example, 30 gives "UpR" and 340 gives "R".
            if (angle >= 338 && angle <= 360 || angle >= 0 && angle < 22)
            {
                direction = "R";
            }
            else
            {
                if (angle >= 22 && angle < 67)
                {
                    direction = "UpR";
                }
                else
                {
                    if (angle >= 67 && angle < 112)
                    {
                        direction = "Up";
                    }
                    else
                    {
                        if (angle >= 112 && angle < 157)
                        {
                            direction = "UpL";
                        }
                        else
                        {
                            if (angle >= 157 && angle < 202)
                            {
                                direction = "L";
                            }
                            else
                            {
                                if (angle >= 202 && angle < 247)
                                {
                                    direction = "DnL";
                                }
                                else
                                {
                                    if (angle >= 247 && angle < 292)
                                    {
                                        direction = "Dn";
                                    }
                                    else
                                    {
                                        if (angle >= 292 && angle < 338)
                                        {
                                            direction = "DnR";
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        gestDirections.Add(direction);
        gestDir = gestDir + "_" + direction;
        // Two equal neighbours in gestDirections collapse into one, and the earlier corner's red
        // dot is destroyed. gestDir keeps both entries.
        if (gestDirections.Count > 1 && gestDirections[gestDirections.Count-2] == gestDirections[gestDirections.Count - 1])
        {
            gestDirections.RemoveAt(gestDirections.Count - 2);
            var _tempRedBall = redBalls[redBalls.Count - 2];
            _tempRedBall.name = "Red";
            redBalls.RemoveAt(redBalls.Count - 2);
            Destroy(_tempRedBall);
        }
    }
    //тестит жесты
    void TestGestures()
    {
            foreach (var pair in GestureData.gestPack)
            {
            // Exact string equality. Every match overwrites the text, so the last matching key in
            // enumeration order is shown.
            if (gestDir == GestureData.gestPack[pair.Key])
            {
                print(pair.Key);
                myText.text = pair.Key;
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
