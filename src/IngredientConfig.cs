/*
 * Ingredient asset holding its enum key, the prefab InventoryItem spawns, its icon and its unlock
 * flag.
 */
using UnityEngine;

[CreateAssetMenu(fileName ="NewIngredient", menuName ="CustomConfigs/Ingredient", order = 1)]
public class IngredientConfig : ScriptableObject
{
    public eIngredient IngredientType;
    public GameObject IngredientPrefab;
    public Sprite Icon;
    public bool IsUnlocked;
}
