/*
 * Keeps the unlocked recipes in a single scene-wide instance and hands out a random one for each
 * order.
 */
using System.Collections.Generic;
using UnityEngine;

public class RecipeManager : MonoBehaviour
{
    [SerializeField] private RecipeConfig[] m_Recipes;
    [SerializeField] private List<RecipeConfig> m_AvailableRecipes = new List<RecipeConfig>();

    private static RecipeManager m_Instance;

    public List<RecipeConfig> AvailableRecipes
    {
        get
        {
            return m_AvailableRecipes;
        }
    }

    public static RecipeManager Instance
    {
        get
        {
            return m_Instance;
        }
    }

    private void Awake()
    {
        if (m_Instance != null && m_Instance != this)
        {
            Destroy(this.gameObject);
            return;
        }

        m_Instance = this;
    }

    public void UnlockRecipe(RecipeConfig newRecipe)
    {
        // Duplicates are ignored, and IsUnlocked is set on the recipe object itself, so every
        // holder of that reference sees the change.
        if (!m_AvailableRecipes.Contains(newRecipe))
        {
            newRecipe.IsUnlocked = true;
            m_AvailableRecipes.Add(newRecipe);
        }
    }

    public RecipeConfig GetRandomRecipe()
    {
        // The int upper bound is exclusive, so every index can be picked; an empty list yields
        // index 0, and the lookup then throws.
        int randomNumber = Random.Range(0, m_AvailableRecipes.Count);
        return m_AvailableRecipes[randomNumber];
    }
}
