/*
 * Wraps a UI Text on the same object. Awake records this as the static instance and caches the
 * Text and Animator, and Bloom plays the PointsCounterText state.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextCharactersController : MonoBehaviour 
{


    public static TextCharactersController instance;
	Animator animAnimator;
    TextMesh curTextMesh;

	public Text text;

	void Awake()
	{
		instance = this;
		text = GetComponent<Text> ();
        animAnimator = GetComponent<Animator>();

    }

	public void Bloom()
    {
        animAnimator.Play("PointsCounterText");
    }



	public void SetText(string _text)
	{
		text.text = _text;
	}
}
