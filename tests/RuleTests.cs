/*
 * Calls the managers directly inside a loaded level or the workshop, bypassing pointer input, to
 * pin down scoring, foam colours, customer reactions, star thresholds, repair charges and order
 * icon crossing. Potion sets a fixed order and adds ingredients straight to the cauldron. Of
 * fetches each ingredient's prefab component from the shop's list. As a result, the scoring checks
 * depend only on the Sleep Tonic recipe and the ingredient types.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static eIngredient;

/// <summary>
/// The rules and branches under the jobs: scoring and foam colours, reactions, stars, repairs and
/// the order's icons, on the scene's own objects.
/// </summary>
public class RuleTests : Play
{
    /// <summary>
    /// First throws if the shop lists no ingredient of this type.
    /// </summary>
    private Ingredient Of(eIngredient type) => shop.Ingredients.First(i => i.IngredientType == type).IngredientPrefab.GetComponent<Ingredient>();

    // Brews the Sleep Tonic order (Lavender, Milk, SleepyStar) from these: the score it adds and
    // the foam colour it ends with.
    private (float, Color) Potion(params eIngredient[] added)
    {
        // The score is read as a difference so earlier potions in the same test do not count. The
        // two second wait runs before the spoon foam colour is read.
        float before = ScoreManager.Instance.GetCurrentScore();
        CauldronManager.Instance.SetCurrentOrder(shop.Recipes[0]);
        foreach (eIngredient type in added) CauldronManager.Instance.AddIngredient(Of(type));
        CauldronManager.Instance.MakePotion();
        Run("wait 2");
        return (ScoreManager.Instance.GetCurrentScore() - before, Find("Spoon/Foam").GetComponent<SpriteRenderer>().color);
    }

    [Fact]
    public void APotionScoresTenAMatchLessThreeAnExtraCopyAndSixAWrongOne()
    {
        EnterLevel(1);
        Color recipe = shop.Recipes[0].RecipeColor;
        Color Dim(float share) => new Color(recipe.r * share, recipe.g * share, recipe.b * share, recipe.a);
        // Worked: three matches give 3 x 10 = 30 at the full recipe colour. A second Lavender
        // costs 3, giving 27. Two matches and a RedChili give 20 - 6 = 14. Two wrong ones give -12
        // and black, and nothing added scores 0 and white. A positive score scales the recipe
        // colour by score / 30, for example 27 / 30 = 0.9.
        Assert.Equal((30f, recipe), Potion(Lavender, Milk, SleepyStar));
        Assert.Equal((27f, Dim(27f / 30)), Potion(Lavender, Lavender, Milk, SleepyStar));
        Assert.Equal((14f, Dim(14f / 30)), Potion(Lavender, Milk, RedChili));
        Assert.Equal((-12f, Color.black), Potion(RedChili, Honey));
        Assert.Equal((0f, Color.white), Potion());
    }

    [Fact]
    public void TheCustomerReactsByScoreWithATearPerTenPercentAndTheCountStopsAtZero()
    {
        EnterLevel(1);
        (string, int)[] reactions = new[] { 90f, 75, 57, 33, 32, -10 }.Select(percent =>
        {
            // Tears are counted before and after each score so each percentage is measured alone.
            // 75 gives 7 and 57 gives 5, so the count is percent / 10 rounded down. -10 gives
            // none.
            int tears = Engine.objects.Count(o => o.name == "Tear(Clone)");
            ScoreManager.Instance.UpdateCurrentScore(percent);
            ScoreManager.Instance.CalculateCustomerScore(100);
            return (Find("Emojis").GetComponent<ParticleSystemRenderer>().material.name, Engine.objects.Count(o => o.name == "Tear(Clone)") - tears);
        }).ToArray();
        Assert.Equal(new[] { ("InLove", 9), ("Happy", 7), ("Nervous", 5), ("Angry", 3), ("Sick", 3), ("Sick", 0) }, reactions);
        // Six scored customers leave the counter at 0 rather than below it.
        Assert.Contains("Canvas/Progress/Customers \"0\"", Run("show"));
    }

    [Fact]
    public void StarsComeAtThirtySixtyAndEightySevenPercentAndALevelKeepsItsBest()
    {
        EnterLevel(1);
        ProgressBar bar = Find("Canvas/Progress").GetComponent<ProgressBar>();
        Animator barStars = Find("Canvas/Progress").GetComponent<Animator>();
        // Against the bar's maximum of 90, 27 is exactly 30%, 54 is 60% and 79 is about 87.8%. 26,
        // about 28.9%, earns no star.
        foreach ((float score, int stars) in new[] { (26f, 0), (27f, 1), (54f, 2), (79f, 3) })
        {
            bar.UpdateProgressUI(score);
            ScoreManager.Instance.UpdateCurrentScore(score - ScoreManager.Instance.GetCurrentScore());
            GameManager.Instance.LevelClear();
            Run("wait 1.5");
            Assert.Equal(stars, barStars.bools.Count(b => b.Value));
            Assert.Equal(stars, PlayerPrefs.GetInt("Level1Stars"));
        }
        // Lowering the score to 29 and clearing again leaves the saved best of three stars.
        ScoreManager.Instance.UpdateCurrentScore(-50);
        GameManager.Instance.LevelClear();
        Assert.Equal(3, PlayerPrefs.GetInt("Level1Stars"));
    }

    [Fact]
    public void AFixNeedsTheCoinsIsChargedOnceAndSavedRepairsReturnFree()
    {
        PlayerPrefs.SetInt("Currency", 19);
        PlayerPrefs.SetInt("Cupboard", 1);
        PlayerPrefs.SetInt("Shelf", 1);
        // Cupboard and Shelf are saved as repaired, so they return fixed with no charge or
        // sparkle. The cauldron stays unrepaired, and the balance and saved Currency stay at 19.
        string shown = Run("click Canvas/Play", "click Canvas/Workshop", "click Canvas/FixCauldron", "click Canvas/FixCupboard", "click Canvas/FixShelf", "show");
        Assert.Contains("Room/CupboardFixed", shown);
        Assert.DoesNotContain("Room/Shelf", shown);
        Assert.Contains("Room/Cauldron sprite", shown);
        Assert.Contains("Canvas/Coins \"19\"", shown);
        Assert.DoesNotContain("sparkle", shown);
        Assert.Equal(19, PlayerPrefs.GetInt("Currency"));
    }

    [Fact]
    public void AnOrderIconIsCrossedOutOnceAndAnIngredientTheRecipeLacksIsRefused()
    {
        EnterLevel(1);
        // CrossOutIngredient returns true only the first time an ordered ingredient is crossed. It
        // returns false for a repeat, and for RedChili, which Sleep Tonic lacks.
        Assert.True(UIManager.Instance.CrossOutIngredient(Of(Lavender)));
        Assert.False(UIManager.Instance.CrossOutIngredient(Of(Lavender)));
        Assert.False(UIManager.Instance.CrossOutIngredient(Of(RedChili)));
        Run("wait 0.7");
        // After 0.7 seconds the crossed icon's Line2 is fully drawn, while the second icon's Line1
        // stays empty.
        Assert.Equal(1, Find("Canvas/Order/Ingredients/Icon(Clone)/Line2").GetComponent<Image>().fillAmount);
        Assert.Equal(0, Find("Canvas/Order/Ingredients/Icon(Clone)[1]/Line1").GetComponent<Image>().fillAmount);
    }
}
