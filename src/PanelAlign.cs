/*
 * While the object is left of x 17, or the game walks left, it eases its x and z each late frame
 * toward a point deltaStep of the screen width in from the right edge, keeping its y.
 */
using UnityEngine;

public class PanelAlign : MonoBehaviour
{
    public float deltaStep = 0.1f;

    private void LateUpdate()
    {
        if (transform.position.x < 17 || GameController.currentWalkStateDir == CurrentWalkStateDir.left)
        {
            var _y = transform.position.y;
            var screenToWorldPos = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width - (Screen.width * deltaStep), (Screen.height * 0.5f), 10));
            transform.position = Vector3.Lerp(transform.position, new Vector3(screenToWorldPos.x, _y, screenToWorldPos.z), Time.deltaTime * 2);
        }
    }
}
