/*
 * An inventory slot that, on pointer down during play, spawns its ingredient prefab under the
 * pointer, already flagged as dragging.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class InventoryItem : MonoBehaviour, IPointerDownHandler
{
    [SerializeField]
    private Image m_Icon;

    private GameObject Item;
    private GameObject m_ItemPrefab;

    public void SetUpItem(IngredientConfig config)
    {
        m_Icon.sprite = config.Icon;
        m_ItemPrefab = config.IngredientPrefab;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (GameManager.IsGameActive)
        {
            Vector3 position = Input.mousePosition;
            // ScreenToWorldPoint treats z as the distance from the camera, so the item appears 2
            // units in front of it.
            position.z = 2f;

            Vector3 worldPosition = Camera.main.ScreenToWorldPoint(position);
            Item = Instantiate(m_ItemPrefab, worldPosition, Quaternion.identity);
            Item.transform.localScale = m_ItemPrefab.transform.localScale;
            Item.GetComponent<Ingredient>().IsDragging = true;
        }  
    }
}
