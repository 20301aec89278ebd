using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LayerController : MonoBehaviour
{
    public float updateIntencity = 0.5f;

    public List<LayerWorker> list_LayerElements = new List<LayerWorker>();
    // Use this for initialization
    void Start()
    {
        // Gathers the scene's workers unless an owner (GameController.LayerWork) handed its list.
        if (list_LayerElements.Count == 0)
        {
            list_LayerElements.AddRange(FindObjectsOfType<LayerWorker>());
        }
        StartCoroutine(LayerWork());
    }

    /// <summary>
    /// Every updateIntencity seconds, elements are sorted from highest to lowest y and offset by
    /// index×20. Elements at y 5, 2 and -1 get +0, +20 and +40, so lower ones draw on top.
    /// </summary>
    IEnumerator LayerWork()
    {
        while (true)
        {
            yield return new WaitForSeconds(updateIntencity);
            list_LayerElements.Sort((us1, us2) =>
            {
                return us2.transform.position.y.CompareTo(us1.transform.position.y); // Sort the Y axis from the highest value to the lowest

            });

            for (int i = 0; i < list_LayerElements.Count; i++)
            {
                list_LayerElements[i].SetTemp__OrderInLayer(i * 20);
            }
        }
    }
}
