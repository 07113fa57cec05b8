/*
 * Drags ingredients with mouse or touch while the game is active. On release, Update ends the
 * drag. Otherwise it reads the pointer position and either moves the dragged ingredient there or,
 * when no drag is running, raycasts at the pointer and starts dragging the Ingredient under it.
 * Starting a drag stores the start position; starting or ending one sets the ingredient's
 * IsDragging flag and switches its layer between Dragging and Default.
 */
using UnityEngine;

public class DragController : MonoBehaviour
{
    private bool m_IsDragActive = false;
    private Vector2 m_ScreenPosition;
    private Vector3 m_WorldPosition;
    private Ingredient m_LastDragged;



    private static DragController m_Instance;

    public Ingredient LastDragged => m_LastDragged;

    public static DragController Instance => m_Instance;
    private void Awake()
    {
        if (m_Instance != null && m_Instance != this)
        {
            Destroy(this.gameObject);
        }
        else
        {
            m_Instance = this;
        }
    }
    void Update()
    {
        if (!GameManager.IsGameActive)
        {
            return;
        }

        // The release check runs before the position read, because on the release frame
        // GetMouseButton is already false.
        if (m_IsDragActive == true && (Input.GetMouseButtonUp(0) || Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Ended))
        {
            Drop();
            return;
        }

        if (Input.GetMouseButton(0))
        {
            m_ScreenPosition = Input.mousePosition;
        }
        else if(Input.touchCount > 0)
        {
            m_ScreenPosition = Input.GetTouch(0).position;
        }
        else
        {
            return;
        }

        m_WorldPosition = Camera.main.ScreenToWorldPoint(m_ScreenPosition);

        if (m_IsDragActive == true)
        {
            Drag();
            return;
        }

        // A ray with zero direction hits only colliders that contain the point itself.
        RaycastHit2D hit = Physics2D.Raycast(m_WorldPosition, Vector2.zero);

        if (hit.collider != null)
        {
            Ingredient ingredient = hit.transform.gameObject.GetComponent<Ingredient>();

            if (ingredient != null)
            {
                m_LastDragged = ingredient;
                InitDrag();
            }
        }
    }

    private void InitDrag()
    {
        m_LastDragged.LastPosition = m_LastDragged.transform.position;
        UpdateDragState(true);
    }

    private void Drag()
    {
        m_LastDragged.transform.position = new Vector2(m_WorldPosition.x, m_WorldPosition.y);
    }

    private void Drop()
    {
        UpdateDragState(false);
    }

    private void UpdateDragState(bool IsDragging)
    {
        // Keeps the controller's drag flag and the ingredient's drag flag equal.
        m_IsDragActive = m_LastDragged.IsDragging = IsDragging;
        m_LastDragged.gameObject.layer = IsDragging ? Layer.Dragging : Layer.Default;
    }
}
