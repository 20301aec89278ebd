/*
 * Records each child sprite's starting sorting order and layer name at Start. Callers can then
 * shift every recorded sprite by one step above its own base, or put the base back, so the
 * relative order inside the object is kept.
 */
using System.Collections.Generic;
using UnityEngine;

public class LayerWorker : MonoBehaviour
{
    [System.Serializable]
    public class OrdersLayerParams
    {
        public int defaultOrderInLayer;
        public SpriteRenderer currentSprite;
        public string defaultSortingLayerName;
    }


    public bool isAllovedChangeOrder = true;

    public List<OrdersLayerParams> list_defaultOrderParams = new List<OrdersLayerParams>();

    // Use this for initialization
    void Start()
    {
        // Passing true includes inactive children, so sprites enabled later are still covered.
        var allSpriteRenderer = GetComponentsInChildren<SpriteRenderer>(true);
        foreach (var item in allSpriteRenderer)
        {
            OrdersLayerParams newLayerParam = new OrdersLayerParams();
            newLayerParam.currentSprite = item;
            newLayerParam.defaultOrderInLayer = item.sortingOrder;
            newLayerParam.defaultSortingLayerName = item.sortingLayerName;

            list_defaultOrderParams.Add(newLayerParam);
        }
    }

    public void ReturnDefault__OrderInLayer()
    {
        foreach (var item in list_defaultOrderParams)
        {
            item.currentSprite.sortingOrder = item.defaultOrderInLayer;
        }
    }
    public void SetTemp__OrderInLayer(int _layerStep)
    {
        foreach (var item in list_defaultOrderParams)
        {
            // The offset is added to the stored base each time, so repeated calls replace each
            // other rather than accumulate.
            item.currentSprite.sortingOrder = item.defaultOrderInLayer + _layerStep;
        }
    }
}
