/*
 * Widens its RectTransform so its width equals its height times the main camera's aspect ratio,
 * e.g. 1080 × 16/9 = 1920.
 */
using UnityEngine;

public class CanvaScaler : MonoBehaviour
{
    private void Awake()
    {
        RectTransform rt = GetComponent<RectTransform>();
        float height = rt.rect.height;
        float width = height * Camera.main.aspect;
        rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);

    }
}
