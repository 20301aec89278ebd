using UnityEngine;

/// <summary>
/// Key counter of a level: each child is one key slot, shown once that many keys are collected.
/// </summary>
public class KeysController : MonoBehaviour
{
    public static KeysController instance;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Shows as many key slots as GameController has keys collected.
    /// </summary>
    public void SetKey()
    {
        int collected = GameController.instance.keysCollected;
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(i < collected);
        }
    }
}
