/*
 * Builds the ingredient inventory. Awake maps each ingredient type to its config, keeping the
 * first config when a type repeats. Start creates one InventoryItem slot for each distinct
 * ingredient used by RecipeManager's available recipes. Start needs the map Awake fills and a set
 * RecipeManager.Instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class InventoryManager : MonoBehaviour
{
    [SerializeField]
    private GameObject m_IngredientUIPrefab;

    [SerializeField]
    private IngredientConfig[] m_IngredientConfigs;

    private static InventoryManager m_Instance;

    // ONLY INGREDIENTS THAT NEED BE USED
    private List<IngredientConfig> m_AvailableIngredients = new List<IngredientConfig>();

    // ALL INGREDIENTS
    private Dictionary<eIngredient, IngredientConfig> m_EnumConfigMapping = new Dictionary<eIngredient, IngredientConfig>();


    #region Getters
    public Dictionary<eIngredient, IngredientConfig> EnumConfigMapping
    {
        get => m_EnumConfigMapping;
    }

    public static InventoryManager Instance
    {
        get => m_Instance;
    }
    #endregion


    private void Awake()
    {
        if (m_Instance != null && m_Instance != this)
        {
            Destroy(gameObject);
        }
        else
        {
            m_Instance = this;
        }


        // Filled only when empty, so the map is built once per instance.
        if(m_EnumConfigMapping.Count == 0)
        {
            foreach(IngredientConfig config in m_IngredientConfigs)
            {
                if (!m_EnumConfigMapping.ContainsKey(config.IngredientType))
                    m_EnumConfigMapping.Add(config.IngredientType, config);
            }
        }
       
    }

    void Start()
    {

        foreach (RecipeConfig recipe in RecipeManager.Instance.AvailableRecipes)
        {
            foreach (eIngredient ingredient in recipe.Ingredients)
            {
                // Skips ingredients that already have a slot, e.g. two recipes sharing an
                // ingredient give one slot; an ingredient with no config makes the indexer throw
                // KeyNotFoundException.
                if (m_AvailableIngredients.Contains(m_EnumConfigMapping[ingredient])) continue;

                m_AvailableIngredients.Add(m_EnumConfigMapping[ingredient]);
                GameObject g = Instantiate(m_IngredientUIPrefab, Vector3.zero, Quaternion.identity, transform);
                g.GetComponent<InventoryItem>().SetUpItem(m_EnumConfigMapping[ingredient]);
            }
        }
    }
}
