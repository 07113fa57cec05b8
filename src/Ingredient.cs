/*
 * A draggable ingredient that is sent either into the cauldron or back to where its drag began,
 * and is then destroyed. Trigger contacts set m_MovementDestination. On the cauldron it becomes
 * the cauldron's position, after the item is crossed out and added to CauldronManager; on an
 * InvalidDrop area it becomes LastPosition. FixedUpdate starts LerpPosition once toward that
 * destination unless the item is being dragged, which cancels the move. The coroutine moves the
 * item over 0.35 seconds and then destroys it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Ingredient : MonoBehaviour
{
    [HideInInspector]
    public bool IsDragging = false;

    [HideInInspector]
    public Vector3 LastPosition;


    [SerializeField]
    private eIngredient m_IngredientType;

    [SerializeField]
    private Sprite m_IconSprite;

    [SerializeField]
    private Color m_Color;

    private Collider2D m_Collider = null;
    private Ingredient m_Ingredient = null;
    private SpriteRenderer m_SpriteRenderer;

    /// <summary>
    /// Null when idle; a value means a move is pending.
    /// </summary>
    private Vector3? m_MovementDestination = null;
    /// <summary>
    /// True once LerpPosition is running, so FixedUpdate does not start it again and the cauldron
    /// trigger is ignored mid-move.
    /// </summary>
    private bool m_bMoveBackToPosition = false;
    private float m_MovementTime = 0.35f;
    private bool m_bInCauldron;


    private DragController m_DragController;

    void Start()
    {
        m_Collider = GetComponent<Collider2D>();
        m_Ingredient = GetComponent<Ingredient>();
        m_SpriteRenderer = GetComponent<SpriteRenderer>();
        m_DragController = DragController.Instance;
        m_SpriteRenderer.sprite = m_IconSprite;
    }

    private void FixedUpdate()
    {
        if (m_MovementDestination.HasValue)
        {
            // Picking the item up mid-move cancels the move and its coroutine.
            if (IsDragging)
            {
                m_MovementDestination = null;
                StopAllCoroutines();
                m_bMoveBackToPosition = false;
            }
            else
            {
                if (transform.position == m_MovementDestination.Value)
                {
                    gameObject.layer = Layer.Default;
                    m_MovementDestination = null;
                    return;
                }

                if (!m_bMoveBackToPosition)
                    StartCoroutine(LerpPosition(m_MovementDestination.Value, m_MovementTime));
            }

        }
    }

    private IEnumerator LerpPosition(Vector2 targetPosition, float duration)
    {
        m_bMoveBackToPosition = true;
        float time = 0f;
        Vector2 startPosition = transform.position;

        while(time < duration)
        {
            transform.position = Vector2.Lerp(startPosition, targetPosition, time/duration);
            time += Time.deltaTime;
            yield return null;
        }

        transform.position = targetPosition;
        Destroy(gameObject);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Only the item being dragged is pushed out of an overlapping ingredient, along the
        // contact normal by the distance that other.Distance reports.
        if(other.GetComponent<Ingredient>() != null && m_DragController.LastDragged.gameObject == gameObject)
        {
            ColliderDistance2D colliderDistance = other.Distance(m_Collider);
            Vector3 offset = new Vector3(colliderDistance.normal.x, colliderDistance.normal.y) * colliderDistance.distance;
            transform.position -= offset;
        }

        if (other.CompareTag("Cauldron") && !m_bMoveBackToPosition)
        {
            UIManager.Instance.CrossOutIngredient(m_Ingredient);
            m_bInCauldron = true;

            // The return skips the InvalidDrop check, so a cauldron drop wins when both triggers
            // fire.
            m_MovementDestination = other.transform.position;
            CauldronManager.Instance.AddIngredient(m_Ingredient);
      
            return;
        }

        // m_bInCauldron stops a later InvalidDrop contact from redirecting an item already headed
        // into the cauldron.
        if (other.CompareTag("InvalidDrop") && !m_bInCauldron)
        {
            m_MovementDestination = LastPosition;
        }

    }

    public eIngredient GetIngredientType() => m_IngredientType;
    public Sprite GetIcon() => m_IconSprite;
    public Color GetColor() => m_Color;
}
