/*
 * Wraps a score Text the same way, with the last-awakened component as the static instance.
 * AddScore changes the game score and plays the bloom.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextScoreController : MonoBehaviour 
{


    public static TextScoreController instance;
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

	public void AddScore(int _scoreToAdd)
	{
		// Only GameController.score and the animation change here. The shown text stays as it is
		// until SetText is called.
		GameController.score += _scoreToAdd;
		instance.Bloom ();
	}

}
