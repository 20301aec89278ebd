/*
 * Holds a store product's text fields and formats them on one line; the class below does nothing.
 */
using UnityEngine;

public struct StoreKitProduct
{
	public string localizedTitle;
	public string localizedDescription;
	public string priceSymbol;
	public string localPrice;
	public string identifier;

    override public string ToString() {
        // For example: "Title, Desc, $ 0.99, id".
        return string.Format("{0}, {1}, {2} {3}, {4}", localizedTitle, localizedDescription, priceSymbol, localPrice, identifier);
    }
}

public class TestTransitionSimulation
{
    protected void OnButtonClick()
    {
    }
}
