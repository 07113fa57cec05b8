/*
 * Tracks what goes into the cauldron for the current order and scores the brew. SetCurrentOrder
 * sets the goal recipe and empties the pot. AddIngredient appends each type and colour and retints
 * both foam sprites to the average colour. MakePotion scores the pot, passes the score to
 * ScoreManager and fades the foam to a colour chosen from that score. PotionMade later whitens
 * everything and lets play continue.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CauldronManager : MonoBehaviour
{
    private static CauldronManager m_Instance;

    /// <summary>
    /// Ingredient types for the current order, in the order added; duplicates are kept and each one
    /// is scored separately.
    /// </summary>
    [SerializeField] private List<eIngredient> m_AddedIngredients = new List<eIngredient>();
    private List<eIngredient> m_EndGoalIngredients;

    [SerializeField] private Spoon m_Spoon;

    [SerializeField] private SpriteRenderer m_FoamSprite;
    [SerializeField] private SpriteRenderer m_FoamSprite2;

    [SerializeField] private AudioSource m_audioSource;
    [SerializeField] private AudioClip Dropsfx;
    [SerializeField] private float m_PenaltyScore = 6f;

    /// <summary>
    /// Index 0 is the white base added in Start, and each ingredient appends its colour; the foam
    /// shows the plain average of the whole list.
    /// </summary>
    private List<Color> m_CurrentColors = new List<Color>();

    private RecipeConfig m_CurrentRecipe;

    private Color m_CauldronColor;

    public static CauldronManager Instance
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
        m_CurrentColors.Add(Color.white);
    }

    public void AddIngredient(Ingredient item)
    {
        m_AddedIngredients.Add(item.GetIngredientType());
        m_audioSource.PlayOneShot(Dropsfx);
        m_CurrentColors.Add(item.GetColor());

        // The white base is part of the average, so one pure red ingredient gives (1, 0.5, 0.5,
        // 1), not full red.
        Color newColor = CombineColors(m_CurrentColors.ToArray());
        m_FoamSprite.color = m_FoamSprite2.color = newColor;
    }

    private void CheckWinState()
    {
        if (m_AddedIngredients.Count == m_EndGoalIngredients.Count)
        {
            m_AddedIngredients.OrderBy(e => e).SequenceEqual(m_EndGoalIngredients.OrderBy(e => e));
        }
    }

    public void SetCurrentOrder(RecipeConfig recipe)
    {
        m_EndGoalIngredients = recipe.Ingredients;
        m_CurrentRecipe = recipe;
        m_AddedIngredients.Clear();
        // Only the white base stays, so the new order's foam mixes its own ingredients alone.
        m_CurrentColors = m_CurrentColors.Take(1).ToList();
    }

    public void EvaluateScore()
    {
        float score = 0;

        List<eIngredient> tempIngredients = new List<eIngredient>(m_AddedIngredients);

        // Each goal entry uses up one matching added ingredient, worth 10; whatever stays in
        // tempIngredients is surplus or wrong.
        foreach (eIngredient ingredient in m_EndGoalIngredients)
        {
            if (tempIngredients.Contains(ingredient))
            {
                score += 10f;
                tempIngredients.Remove(ingredient);
            }
        }

        // A leftover costs half the penalty when its type is in the recipe and the full penalty
        // otherwise. With goal A,B,C, added A,A,D and a penalty of 6: A scores 10, the second A
        // costs 3 and D costs 6, for a score of 1.
        score = tempIngredients.Aggregate(score, (current, ingredient) => current - (m_EndGoalIngredients.Contains(ingredient) ? m_PenaltyScore/2 : m_PenaltyScore));

        m_CauldronColor = CauldronColor(score);

        ScoreManager.Instance.UpdateCurrentScore(score);
    }

    public void PotionMade()
    {
        m_Spoon.StirSpoon(false);
        ResetCauldronColor();
        m_Spoon.UpdateSpoonFoamColor(Color.white);
        GameManager.Instance.ResumeDragging();
        CustomerManager.Instance.UpdateCustomerLine();
    }

    public void MakePotion()
    {
        m_Spoon.StirSpoon(true);
        // This must run before the coroutine below, which fades toward the m_CauldronColor that
        // EvaluateScore sets.
        EvaluateScore();
        StartCoroutine(CombineColorSlowly(1.8f));
    }

    /// <summary>
    /// Sums every channel, alpha included, and divides by the count; AddIngredient appends a colour
    /// first, so its array is never empty.
    /// </summary>
    public Color CombineColors(params Color[] aColors)
    {
        Color returnColor = new Color(0f, 0f, 0f, 0f);
        foreach (Color newColor in aColors)
        {
            returnColor += newColor;
        }

        returnColor /= aColors.Length;
        return returnColor;
    }

    private IEnumerator CombineColorSlowly(float time)
    {
        float elapsedTime = 0f;
        Color startValue = m_FoamSprite.color;

        while (elapsedTime < time)
        {
            m_FoamSprite.color = m_FoamSprite2.color = Color.Lerp(startValue, m_CauldronColor, elapsedTime / time);
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        // The spoon foam gets the exact target colour only after the fade loop ends.
        m_Spoon.UpdateSpoonFoamColor(m_CauldronColor);
    }

    private Color CauldronColor(float score)
    {
        Color resultColour = m_FoamSprite.color;

        // The checks run in this order: an empty pot is white, a score of at least 10 per goal
        // ingredient gets the full recipe colour, a negative score is black, and the rest is
        // scaled below.
        if (m_AddedIngredients.Count == 0)
        {
            resultColour = Color.white;
        }
        else if (score >= m_EndGoalIngredients.Count * 10)
        {
            resultColour = m_CurrentRecipe.RecipeColor;
        }
        else if (score < 0)
        {
            resultColour = Color.black;
        }
        else
        {
            // The recipe colour is darkened by the share of the full score reached: 20 of 30 keeps
            // two thirds of each channel.
            float reduceColour = score / (m_EndGoalIngredients.Count * 10f);
            resultColour = new Color(m_CurrentRecipe.RecipeColor.r * reduceColour, m_CurrentRecipe.RecipeColor.g * reduceColour, m_CurrentRecipe.RecipeColor.b * reduceColour, m_CurrentRecipe.RecipeColor.a);
        }

        return resultColour;
    }

    public void ResetCauldronColor()
    {
        m_FoamSprite.color = Color.white;
        m_FoamSprite2.color = Color.white;
    }
}
