/*
 * Builds the recipe card for each order and crosses ingredients off as they go in. It also shows
 * the end-of-level pop-up and opens or closes the potion screen, whose PotionMixed handler hands
 * control back to CauldronManager.PotionMade.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class UIManager : MonoBehaviour
{
    [SerializeField] private TMP_Text m_RecipeHeading;

    [SerializeField] private GameObject m_RecipeList;
    [SerializeField] private GameObject m_IngredientPrefab;

    /// <summary>
    /// Each ingredient type maps to its rows not yet crossed out, in recipe order; a recipe listing
    /// A twice gets two entries under A.
    /// </summary>
    Dictionary<eIngredient, List<IngredientUI>> ItemUIMapping = new Dictionary<eIngredient, List<IngredientUI>>();
    [SerializeField] private GameObject m_LevelEndPopup;

    [SerializeField] private GameObject m_MixPotionScreen;

    private static UIManager m_Instance;

    public static UIManager Instance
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

    private void Start()
    {
        m_LevelEndPopup.SetActive(false);
    }

    public void UpdateRecipeUI(RecipeConfig currentRecipe)
    {
        m_RecipeHeading.text = currentRecipe.RecipeName;

        // The old mapping and rows are cleared first; Destroy takes effect at the end of the
        // frame, so the old children stay until then.
        ItemUIMapping.Clear();

        foreach (Transform child in m_RecipeList.transform)
        {
            Destroy(child.gameObject);
        }

        foreach (eIngredient ingredient in currentRecipe.Ingredients)
        {
            GameObject itemUIgameobj = Instantiate(m_IngredientPrefab, Vector3.zero, Quaternion.identity, m_RecipeList.transform);
            IngredientUI ingredientUI = itemUIgameobj.GetComponent<IngredientUI>();

            ingredientUI.UpdateIcon(InventoryManager.Instance.EnumConfigMapping[ingredient].Icon);

            if (!ItemUIMapping.ContainsKey(ingredient))
            {
                ItemUIMapping.Add(ingredient, new List<IngredientUI> { ingredientUI });
            }
            else
            {
                ItemUIMapping[ingredient].Add(ingredientUI);
            }
        }
    }

    /// <summary>
    /// Crosses out the first remaining row of that type and drops it. With A listed twice, the
    /// first two A's cross out both rows and a third returns false, as does any type not in the
    /// recipe.
    /// </summary>
    public bool CrossOutIngredient(Ingredient ingredient)
    {
        eIngredient ingredientType = ingredient.GetIngredientType();

        if (!ItemUIMapping.ContainsKey(ingredientType)) return false;

        if (ItemUIMapping[ingredientType].Count == 0) return false;

        ItemUIMapping[ingredientType][0].CrossOutItem();

        ItemUIMapping[ingredientType].RemoveAt(0);
        return true;
    }

    public void LevelEndPopUp(bool isLevelWon)
    {
        m_LevelEndPopup.SetActive(true);
    }

    public void ShowPotionScreen(bool show = true)
    {
        m_MixPotionScreen.SetActive(show);
    }

    public void PotionMixed()
    {
        ShowPotionScreen(false);
        CauldronManager.Instance.PotionMade();
    }
}
