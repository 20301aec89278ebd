using UnityEngine;

/// <summary>
/// A pickup on the level. When the main player takes it, every train player plays its animation
/// and earns its points.
/// </summary>
public class FunElement : MonoBehaviour
{
    public FunElementType currentFunElementType = FunElementType.Dudka;

    /// <summary>
    /// Points each train player earns from this pickup.
    /// </summary>
    public int points = 10;

    /// <summary>
    /// Remembers the element for the scenes' UseFunElements, has each train player play it, and
    /// removes the pickup.
    /// </summary>
    public void GetThisFunElement(PlayerController pc)
    {
        PlayerPrefs.SetString("LastFunElement", currentFunElementType.ToString());
        foreach (PlayerController p in GameController.instance.list_TrainPlayers)
        {
            p.UseFunElementAction(this);
        }
        gameObject.SetActive(false);
        Destroy(gameObject);
    }

    /// <summary>
    /// Spawns the flying score at the player and adds the points to the score.
    /// </summary>
    public void DropScoreDigit(PlayerController pc)
    {
        GameObject digits = Instantiate(Resources.Load<GameObject>("ScoreDigits"), pc.transform.position, Quaternion.identity);
        digits.GetComponent<ScoreDigits>().score = points;
        if (TextScoreController.instance != null)
        {
            TextScoreController.instance.AddScore(points);
        }
        else
        {
            GameController.score += points;
        }
    }
}
