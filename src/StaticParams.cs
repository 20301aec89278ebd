/*
 * Static helpers shared by the scenes. They detect taps with a 2D raycast, run coroutines that
 * make a character speak, and fade a full-screen UI image in or out around scene loads. They also
 * ease transforms toward a position, rotation or scale, fade sprite alpha, change sorting on
 * sprite hierarchies and build a shuffled index array. The coroutines take one step per frame by
 * yielding WaitForEndOfFrame and scale each step by Time.deltaTime, so callers must run them with
 * StartCoroutine. The fade-out overloads create an image named AutoFade under the Canvas and
 * deactivate it before loading, and the parameterless fade-in finds that inactive object again
 * through Helpers.Find.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using UnityEngine.UI;
using DG.Tweening;

public class StaticParams : MonoBehaviour {


    public static bool isSound = true;
    public static bool isMusic = true;




    public static bool InputMethod(string _nameForCompare)
    {
        if (Input.GetMouseButtonDown(0))
        {

            // A raycast with a zero direction returns the 2D collider under the cursor's world
            // point. The result is true only on the frame the left button goes down and that
            // collider's name matches exactly.
            RaycastHit2D _clickColl = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            if (_clickColl.collider != null && _clickColl.collider.name == _nameForCompare)
            {

                return true;
            }
        }
        return false;
    }

	/// <summary>
	/// Returns the clicked collider's transform, or null when there is no click this frame or
	/// nothing is under the cursor.
	/// </summary>
	public static Transform InputMethod()
	{
		if (Input.GetMouseButtonDown(0))
		{

			RaycastHit2D _clickColl = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
			if (_clickColl.collider != null)
			{

				return _clickColl.collider.transform;
			}
		}
		return null;
	}


	public static bool CkeckIsThisAnimPlaying(Animator _animator, string _animationName)
	{
		// Only layer 0 and its current state are checked, so during a transition into the named
		// state this still reports the source state.
		if (_animator.GetCurrentAnimatorStateInfo(0).IsName(_animationName))
		{
			return true;
		}
		else
		{
			return false;
		}
	}







    public static IEnumerator Say(PlayerController _pepa , string _phrase)
    {

		// Stops all queued sounds first, then yields each frame for as long as TalkDelayed returns
		// true.
		SoundEffectsController.StopAll();
		while (_pepa.TalkDelayed(_phrase))
		{
			yield return new WaitForEndOfFrame();
		}

    }


    public static IEnumerator Say(PlayerController _pepa , string[] _phrase, bool strongName)
    {
		SoundEffectsController.StopAll();
        // Same pattern as the single-phrase overload, but with the phrase array passed on to
        // TalkDelayed_RandomPhrase.
        while (_pepa.TalkDelayed_RandomPhrase(_phrase, strongName))
        {
            yield return new WaitForEndOfFrame();
        }

    }


	public static IEnumerator Say(PlayerController _pepa , string _phrase, bool strongName)
	{
		
		SoundEffectsController.StopAll();
		while (_pepa.TalkDelayed(_phrase, strongName))
		{
			yield return new WaitForEndOfFrame();
		}
		
	}


    public static IEnumerator AutoFade(int _scene, bool _isNeedAds)
    {
        GameObject go = new GameObject();
        // A new UI object is made on each call and parented to the active object named Canvas.
        go.transform.parent = GameObject.Find("Canvas").transform;
        go.AddComponent<RectTransform>();
        go.AddComponent<Image>();
        go.name = "AutoFade";
        go.GetComponent<RectTransform>().position = Vector2.zero;
        // It is placed at world origin with a 10000 by 10000 rect so that it covers the canvas
        // area around it.
        go.GetComponent<RectTransform>().sizeDelta = new Vector2(10000, 10000);
        go.SetActive(true);
        Image sr = go.GetComponent<Image>();
        // Alpha is worked in byte units from 0 to 255. A new Image starts at alpha 1, so at 220
        // per second the fade takes about (255 - 1) / 220 ≈ 1.15 s.
        float _a = sr.color.a;
        do
        {
            // MoveTowards lands exactly on 255, which lets the equality test end the loop.
            _a = Mathf.MoveTowards(_a, 255, Time.deltaTime *220);
            sr.color = new Color32((byte)sr.color.r, (byte)sr.color.g, (byte)sr.color.b, (byte)_a);
            yield return new WaitForEndOfFrame();
        }
        while (_a != 255);

        if (_isNeedAds)
        {
            // The ad call comes only after the fade has finished and before the scene loads.
            ManagerGoogle.ShowFullscreenBanner(false,false);
        }
        // The fade object is left inactive rather than destroyed.
        go.SetActive(false);
        Application.LoadLevel(_scene);
    }


    /// <param name="_scene"> Не забудь указать имя сцены которую ты потенциально будешь использовать</param>
    /// <param name="_isNeedAds">Триггер показа полноэкранной рекламы</param>

    public static IEnumerator AutoFade(string _scene, bool _isNeedAds)
    {
        // Earlier fade objects, inactive ones included, are reactivated and faded in step with the
        // new one. The new object is created after this lookup, so it is not in the array.
        GameObject[] fadeObjects = Helpers.FindAll("AutoFade");
        foreach (GameObject s in fadeObjects)
        {
            s.SetActive(true);
        }
        GameObject go = new GameObject();
        go.transform.parent = GameObject.Find("Canvas").transform;
        go.AddComponent<RectTransform>();
        go.AddComponent<Image>();
        go.name = "AutoFade";
        go.GetComponent<RectTransform>().position = Vector2.zero;
        go.GetComponent<RectTransform>().sizeDelta = new Vector2(10000, 10000);
        go.SetActive(true);
        Image sr = go.GetComponent<Image>();
        float _a = sr.color.a;
        do
        {
            _a = Mathf.MoveTowards(_a, 255, Time.deltaTime *220);

            sr.color = new Color32((byte)sr.color.r, (byte)sr.color.g, (byte)sr.color.b, (byte)_a);
            foreach (GameObject g in fadeObjects)
            {
                // Each earlier fade object gets the new image's colour on every frame.
                g.GetComponent<Image>().color = new Color32((byte)sr.color.r, (byte)sr.color.g, (byte)sr.color.b, (byte)_a);
            }
            yield return new WaitForEndOfFrame();
        }
        while (_a != 255);

        if (_isNeedAds)
        {
            ManagerGoogle.ShowFullscreenBanner(false,false);
        }
        go.SetActive(false);
        Application.LoadLevel(_scene);
    }


    public static IEnumerator AutoFade()
    {
        // Picks up the first object named AutoFade, which is usually the one a fade-out left
        // inactive.
        GameObject go = Helpers.Find("AutoFade");
        go.SetActive(true);
        Image sr = go.GetComponent<Image>();
        // Starts fully opaque and lowers alpha by 220 per second, reaching 0 in about 255 / 220 ≈
        // 1.16 s, then hides the object again.
        byte _startA = 255;
        sr.color = new Color32((byte)sr.color.r, (byte)sr.color.g, (byte)sr.color.b, _startA);
        float _a = 255f;
        do
        {
            _a = Mathf.MoveTowards(_a, 0, Time.deltaTime*220);
            sr.color = new Color32((byte)sr.color.r, (byte)sr.color.g, (byte)sr.color.b, (byte)_a);
            yield return new WaitForEndOfFrame();
        }
        while (_a != 0);
        go.SetActive(false);



    }




    public static IEnumerator MoveToCorrectPlace(Transform _from, Transform _to)
    {
        do
        {
            // Each frame covers the fraction deltaTime * 5 of the remaining gap, about 8% at 60
            // fps, which gives an ease-out that stops within 0.005 units. The Vector2 result sets
            // z to 0.
            _from.position = Vector2.Lerp(_from.position, _to.position, Time.deltaTime * 5);
            yield return new WaitForEndOfFrame();
        }
        while (Vector2.Distance(_from.position, _to.position) > 0.005f);
    }


    public static IEnumerator MoveToCorrectPlace(Transform _from, Transform _to, float _speed)
    {
        do
        {
            // Same easing at a rate the caller chooses. A speed of 0 never moves the transform, so
            // the loop never ends.
            _from.position = Vector2.Lerp(_from.position, _to.position, Time.deltaTime * _speed);
            yield return new WaitForEndOfFrame();
        }
        while (Vector2.Distance(_from.position, _to.position) > 0.005f);
    }

	public static IEnumerator MoveBack(Transform _objectToMove)
	{
		// The placed flag is cleared at once, while busyBack stays true for the whole return trip.
		// The loop stops within 0.05 units of defaultPosition, and then the sprite goes back to
		// sorting order 1.
		_objectToMove.GetComponent<DragGame_Child>().placed = false;
		_objectToMove.GetComponent<DragGame_Child>().busyBack = true;

		do
		{
			_objectToMove.transform.position = Vector2.Lerp(_objectToMove.transform.position, _objectToMove.GetComponent<DragGame_Child>().defaultPosition, Time.deltaTime * 5);
			yield return new WaitForEndOfFrame();
		}
		while (Vector2.Distance(_objectToMove.transform.position, _objectToMove.GetComponent<DragGame_Child>().defaultPosition) > 0.05f);
		_objectToMove.GetComponent<DragGame_Child>().busyBack = false;
		_objectToMove.GetComponent<SpriteRenderer>().sortingOrder = 1;

	}





    public static IEnumerator Rotate(Transform _from, Transform _to)
    {

        do
        {
            // Lerps by deltaTime alone. The loop ends when Unity's quaternion == reports the two
            // rotations as nearly equal.
            _from.rotation = Quaternion.Lerp(_from.rotation, _to.rotation, Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }
        while (_from.rotation != _to.rotation);

    }


    public static IEnumerator Scale(Transform _from, Transform _to)
    {

        // This loop has no exit, so it runs until the coroutine is stopped or its owner is
        // disabled or destroyed.
        while (true)
        {
            _from.localScale = Vector3.Lerp(_from.localScale, _to.localScale, Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }

    }

    public static IEnumerator Scale(Transform _from, Vector3 _to)
    {

		do
		{
			// Completion is judged on the x scale alone; y and z are not checked.
			_from.localScale = Vector3.Lerp(_from.localScale, _to, Time.deltaTime * 4);
			yield return new WaitForEndOfFrame();
		}
		while (!Mathf.Approximately (_from.localScale.x, _to.x));

    }

	public static IEnumerator Scale(Transform _from, Vector3 _to, float _speed)
	{

		do
		{
			_from.localScale = Vector3.Lerp(_from.localScale, _to, Time.deltaTime * _speed);
			yield return new WaitForEndOfFrame();
		}
		while (!Mathf.Approximately (_from.localScale.x, _to.x));

	}



    public static void SetLayer(string _ObjName, string _LayerName)
    {
        // GameObject.Find sees only active objects, so Helpers.Find covers inactive ones. If
        // neither finds the name, nothing changes.
        GameObject _Obj = GameObject.Find(_ObjName);
        if (!_Obj)
        {
            _Obj = Helpers.Find(_ObjName);
        }
        if (_Obj)
        {
            // The true argument includes inactive children.
            SpriteRenderer[] sprts = _Obj.GetComponentsInChildren<SpriteRenderer>(true);
            foreach (SpriteRenderer s in sprts)
            {
                s.sortingLayerName = _LayerName;
            }
        }
    }

    public static void SetLayer(Transform _Obj, string _LayerName)
    {
        if (_Obj)
        {
            SpriteRenderer[] sprts = _Obj.GetComponentsInChildren<SpriteRenderer>(true);
            foreach (SpriteRenderer s in sprts)
            {
                s.sortingLayerName = _LayerName;
            }
        }
    }

    public static void SetOrderInLayer(string _ObjName, int _sortingorder)
    {
        GameObject _Obj = GameObject.Find(_ObjName);
        if (!_Obj)
        {
            _Obj = Helpers.Find(_ObjName);
        }
        if (_Obj)
        {
            SpriteRenderer[] sprts = _Obj.GetComponentsInChildren<SpriteRenderer>(true);
            foreach (SpriteRenderer s in sprts)
            {
                // Adds to each renderer's current order instead of setting it. For example, order
                // 2 with +3 becomes 5, and repeated calls stack.
                s.sortingOrder += _sortingorder;
            }
        }
    }

    public static void SetOrderInLayer(Transform _Obj, int _sortingorder)
    {
        if (_Obj)
        {
            SpriteRenderer[] sprts = _Obj.GetComponentsInChildren<SpriteRenderer>(true);
            foreach (SpriteRenderer s in sprts)
            {
                s.sortingOrder += _sortingorder;
            }
        }

    }

    public static IEnumerator LerpColor(GameObject _go, int _colorTarget_a)
    {
        SpriteRenderer[] sprites = _go.GetComponentsInChildren<SpriteRenderer>();
        // Alpha here runs from 0 to 1. It starts from the first renderer's alpha and gives every
        // renderer the same value, moving 1 unit per second, so going from 0 to 1 takes one
        // second.
        float _a = sprites[0].color.a;
        do
        {
            _a = Mathf.MoveTowards(_a, _colorTarget_a, Time.deltaTime);
            foreach (SpriteRenderer s in sprites)
            {
                s.color = new Color(s.color.r, s.color.g, s.color.b, _a);
            }
            yield return new WaitForEndOfFrame();
        }
        while (_a != _colorTarget_a);


    }






    public static int[] GenerateRandomMas(int _max)
    {
        System.Random _random = new System.Random();
        // Orders 0 to _max - 1 by random keys, which yields a permutation. For example, 4 could
        // give {2, 0, 3, 1}.
        return Enumerable.Range(0, _max).OrderBy(n => _random.Next()).ToArray();

    }
}
