/*
 * Layer indices as constants: 0 for default objects, 8 for dragged ones.
 */
using UnityEngine;

public class Layer : MonoBehaviour
{
    public static readonly int Default = 0;

    public static readonly int Dragging = 8;
}
