using System.Collections;
using UnityEngine;

/// <summary>
/// Level-wide fun-element effects: scream rounds of the train and the scene's fun-element worker.
/// </summary>
public class FunElementsGlobalController : MonoBehaviour
{
    public static FunElementsGlobalController instance;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// iterations rounds of one scream per train player, a second apart.
    /// </summary>
    public IEnumerator ScreamSounds(int iterations)
    {
        for (int j = 0; j < iterations; j++)
        {
            for (int i = GameController.instance.list_TrainPlayers.Count - 1; i >= 0; i--)
            {
                GameController.instance.RandomScream();
                yield return new WaitForSeconds(1f);
            }
        }
    }

    /// <summary>
    /// Starts the scene's own UseFunElements coroutine on the scene's GameController.
    /// </summary>
    public void Start_FunElementsWorker()
    {
        GameController.instance.StartCoroutine("UseFunElements");
    }
}
