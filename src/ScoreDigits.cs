/*
 * Animates a score popup: it writes the score into a child text mesh, grows the item while raising
 * it to a marker child, detaches, flies to the scene object named PointsCounter while shrinking,
 * then destroys itself.
 */
using System.Collections;
using UnityEngine;

public class ScoreDigits : MonoBehaviour
{
    private Transform trTextPoints, trTopPos, target;
    private TextMesh textTextPoints;
    public int score = 0;
    public float speed = 1;

	void Start ()
	{
        // GameObject.Find returns null when no such object exists, so this line then throws.
        target = GameObject.Find("PointsCounter").GetComponent<Transform>();
	    
        foreach (Transform tr in GetComponentsInChildren<Transform>())
	    {
	        if (tr.name == "Item")
	        {
	            trTextPoints = tr;
	        } 
            else if (tr.name == "TopPos")
            {
                trTopPos = tr;
            }  
            else if (tr.name == "TextPoints")
	        {
	            tr.GetComponent<Renderer>().sortingLayerName = "UI";
	            textTextPoints = tr.GetComponent<TextMesh>();
	        }
        }
        StartCoroutine(Score());
    }

    IEnumerator Score()
    {
        yield return new WaitForEndOfFrame();
        textTextPoints.text = score.ToString();
        transform.localScale = new Vector3(2, 2, 2);
        trTextPoints.localScale = Vector2.zero;

        do
        {
            // A deltaTime-scaled Lerp eases out: at 60 fps with speed 1, each frame covers about 5
            // percent of the remaining gap.
            trTextPoints.position = Vector2.Lerp(trTextPoints.position, trTopPos.position, Time.deltaTime * 3 * speed);
            trTextPoints.localScale = Vector2.Lerp(trTextPoints.localScale, new Vector2(1,1), Time.deltaTime * 2);

            yield return new WaitForEndOfFrame();
        }
        while (Vector2.Distance(trTextPoints.position, trTopPos.position) > 0.05f);

        // Detaching stops the popup from following its parent during the flight.
        transform.parent = null;
        do
        {
            do
            {
                trTextPoints.position = Vector2.Lerp(trTextPoints.position, target.position, Time.deltaTime * 3 * speed);

                // Shrinking begins only within 3 units of the counter.
                if (Vector2.Distance(trTextPoints.position, target.position) < 3f)
                {
                    trTextPoints.localScale = Vector2.Lerp(trTextPoints.localScale, Vector2.zero, Time.deltaTime * 2);
               }

                yield return new WaitForEndOfFrame();
            }
            while (Vector2.Distance(trTextPoints.position, target.position) > 0.01f);
        }
        while (trTextPoints.localScale.x > 0.05f);
        Destroy(this.gameObject);
    }
}
