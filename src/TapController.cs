/*
 * Raycasts the first touch when it ends and logs the name of any Spoon-tagged 2D collider it hits;
 * nothing else uses the result.
 */
using UnityEngine;

public class TapController : MonoBehaviour
{
    private TouchPhase touchPhase = TouchPhase.Ended;

    private Vector3 touchPosWorld;

    void Update()
    {
        if (Input.touchCount > 0)
        {
            // Only touch index 0 in the Ended phase counts, so a tap registers on release and any
            // extra fingers are ignored.
            if (Input.GetTouch(0).phase == touchPhase)
            {
                touchPosWorld = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
                RaycastHit2D hitInformation = Physics2D.Raycast(new Vector2(touchPosWorld.x, touchPosWorld.y), Camera.main.transform.forward);
                if (hitInformation.collider != null && hitInformation.collider.CompareTag("Spoon"))
                {
                    GameObject touchedObject = hitInformation.transform.gameObject;
                    Debug.Log("Touched " + touchedObject.transform.name);
                }
            }
        }
    }
}
