/*
 * End-to-end tests that drive the game through text commands (clicks, pointer presses and
 * releases, waits and show) and check what it prints, the active scene, scene objects and saved
 * PlayerPrefs. Any state a test needs, such as coins, unlocked levels or played stars, is written
 * to PlayerPrefs before the scene that reads it loads, or is reached through the EnterLevel, Drop
 * and Brew helpers. Run returns only what was printed since the previous Run, so each assertion
 * sees just the output of its own commands.
 */
using System.Linq;
using PolygonArsenal;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// One test a job of the game, driven through the start's scenes and commands.
/// </summary>
public class JobTests : Play
{
    /// <summary>
    /// Play loads build index 1. Back and then Quit print a line containing Quit, and after that
    /// shop.Run refuses further commands and returns false.
    /// </summary>
    [Fact]
    public void MainMenuPlaysTheNextSceneAndQuits()
    {
        Run("click Canvas/Play");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Contains("Quit", Run("click Canvas/Back", "click Canvas/Quit"));
        Assert.False(shop.Run("show"));
    }

    /// <summary>
    /// The theme is reported only after a 3.1 second wait. Another 21 seconds pass with no new
    /// sound line while the source keeps playing. After a scene round trip, exactly one object
    /// carries AudioScript, and its AudioSource is the same instance found at the start.
    /// </summary>
    [Fact]
    public void MusicPlaysTheIntroOnceThenLoopsOnePlayerAcrossScenes()
    {
        AudioSource music = Find("Music").GetComponent<AudioSource>();
        Assert.Contains("sound: theme", Run("wait 3.1"));
        Assert.Equal("theme", music.clip.name);
        Assert.DoesNotContain("sound", Run("wait 21"));
        Assert.True(music.isPlaying);
        Run("click Canvas/Play", "click Canvas/Back", "wait 0.1");
        Assert.Same(music, Assert.Single(Engine.objects, o => o.GetComponent<AudioScript>() != null).GetComponent<AudioSource>());
    }

    [Fact]
    public void SettingsSlidersSetTheMixer()
    {
        // Each slider's value goes straight to an exposed mixer parameter: music to volume and
        // effects to sfx.
        Run("slide Canvas/Settings/Music -20", "slide Canvas/Settings/Effects -35");
        Assert.Equal(-20, shop.Mixer.exposed["volume"]);
        Assert.Equal(-35, shop.Mixer.exposed["sfx"]);
    }

    [Fact]
    public void CanvasWidthFitsTheCameraAspect() => Assert.Contains("Canvas size 1080x1920", Run("show"));

    [Fact]
    public void LevelSelectOpensLevelOneAndShowsTheStarsOfPlayedLevels()
    {
        // Before any level is played, Level2's button is shown off and no star images appear.
        string first = Run("click Canvas/Play", "show");
        Assert.Contains("Canvas/Level1 button\n", first);
        Assert.Contains("Canvas/Level2 button off", first);
        Assert.DoesNotContain("Star1", first);
        PlayerPrefs.SetInt("Level1Played", 1);
        PlayerPrefs.SetInt("Level1Stars", 2);
        PlayerPrefs.SetInt("Level2Unlocked", 1);
        // The prefs set above only show because the level select is reloaded through Back and
        // Play. With two stars saved, Star2 is filled and Star3 is empty.
        string again = Run("click Canvas/Back", "click Canvas/Play", "show");
        Assert.Contains("Canvas/Level2 button\n", again);
        Assert.Contains("Canvas/Level1/Star2 image StarFilled", again);
        Assert.Contains("Canvas/Level1/Star3 image StarEmpty", again);
    }

    [Fact]
    public void ALevelButtonShowsTheLoadingProgressThenTheLevelAndButtonsLoadByName()
    {
        Run("click Canvas/Play", "click Canvas/Workshop");
        Assert.Equal("Workshop", SceneManager.GetActiveScene().name);
        Run("click Canvas/Back");
        Assert.Equal("LevelSelect", SceneManager.GetActiveScene().name);
        Run("click Canvas/Back");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        // Clicking Level1 first shows a LoadingScreen clone with a progress percentage. The level
        // scene becomes active only after a further 0.1 second wait.
        Assert.Contains("LoadingScreen(Clone)/Text \"33.333336%\"", Run("click Canvas/Play", "click Canvas/Level1", "show"));
        Run("wait 0.1");
        Assert.Equal("Level1", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TheFirstCustomerOrdersAtTheCentreAndServingBringsTheNextIn()
    {
        // Level 1's first customer stands near x = 0 and orders Sleep Tonic, shown with three
        // ingredient icons.
        string shown = EnterLevel(1) + Run("show");
        Customer first = CustomerManager.Instance.GetCurrentCustomer();
        Assert.InRange(first.transform.position.x, -0.1f, 0.1f);
        Assert.Contains("Canvas/Order/Recipe \"Sleep Tonic\"", shown);
        Assert.Contains("(Clone)/Order image SleepTonic", shown);
        Assert.Equal(3, Find("Canvas/Order/Ingredients").transform.Cast<Transform>().Count());
        Assert.Contains("at (-541, 1074)", shown);
        // After Brew serves the full order, the first customer has moved past x = 5. The second
        // takes the centre with its PlacingOrder animator flag set, and the enter sound plays.
        string served = Brew(0, 1, 2);
        Customer second = CustomerManager.Instance.GetCurrentCustomer();
        Assert.True(first.transform.position.x > 5);
        Assert.InRange(second.transform.position.x, -0.1f, 0.1f);
        Assert.True(second.GetComponent<Animator>().bools["PlacingOrder"]);
        Assert.Contains("sound: enter", served);
    }

    [Fact]
    public void LevelTwoAnnouncesItsNewCharacter()
    {
        string shown = EnterLevel(2) + Run("show");
        Assert.Contains("Canvas/Unlock animator UnlockPopUp", shown);
        Assert.Contains("Canvas/Unlock/Character image Fairy", shown);
        Assert.Contains("Canvas/Unlock/Text \"Fairy\"", shown);
    }

    [Fact]
    public void TheInventoryHasASlotPerIngredientAndAPressSpawnsItAtThePointer()
    {
        EnterLevel(2);
        // Level 2 has five inventory slots. Pressing the fourth slot (index 3) spawns a RedChili
        // at the pressed screen point and makes it the last dragged ingredient.
        Assert.Equal(5, Find("Canvas/Inventory").transform.Cast<Transform>().Count());
        string shown = Run("down 200 150 Canvas/Inventory/Slot(Clone)[3]", "show");
        Assert.Equal(eIngredient.RedChili, DragController.Instance.LastDragged.GetIngredientType());
        Assert.Contains("RedChili(Clone) sprite none (1, 1, 1, 1) at (200, 150) layer 8", shown);
    }

    [Fact]
    public void DraggingFollowsThePointerPushesOffAnotherAndStopsWhilePaused()
    {
        EnterLevel(1);
        // While held, the ingredient is on the Dragging layer and follows the pointer to a world x
        // of about -2. It returns to Default on release.
        Run("down 300 150 Canvas/Inventory/Slot(Clone)", "move 156 538");
        Ingredient first = DragController.Instance.LastDragged;
        Assert.Equal(Layer.Dragging, first.gameObject.layer);
        Assert.Equal(-2, first.transform.position.x, 2);
        Run("up");
        Assert.Equal(Layer.Default, first.gameObject.layer);
        // A second ingredient dropped 14 pixels to the right ends at x -1.4, pushed off the first.
        // A tap on the first does not change the last dragged ingredient.
        Drop(1, 170, 538);
        Assert.Equal(-1.4f, DragController.Instance.LastDragged.transform.position.x, 2);
        Run("tap 156 538");
        Assert.Same(first, DragController.Instance.LastDragged);
        // After this sequence, dragging the first ingredient and pressing a slot change nothing:
        // it stays at x -2 and remains the last dragged.
        Run("down 847 691", "up", "down 156 538", "move 100 300", "up", "down 300 150 Canvas/Inventory/Slot(Clone)");
        Assert.Equal(-2, first.transform.position.x, 2);
        Assert.Same(first, DragController.Instance.LastDragged);
    }

    [Fact]
    public void AnIngredientDroppedInTheCauldronIsAddedAndOnAnInvalidZoneGoesBack()
    {
        EnterLevel(1);
        // A drop on the cauldron plays the drop sound and tints its foam. Within 0.7 seconds the
        // ingredient is destroyed and its order icon is crossed out.
        Assert.Contains("sound: drop", Drop(0));
        Ingredient lavender = DragController.Instance.LastDragged;
        Assert.Contains("Cauldron/Foam sprite Foam (0.8, 0.7, 0.9, 1)", Run("show"));
        Run("wait 0.7");
        Assert.True(lavender == null);
        Assert.True(Find("Canvas/Order/Ingredients/Icon(Clone)").GetComponent<IngredientUI>().IsCrossed());
        // Milk dropped at (540, 1300) plays no sound. It is still between y -4.3 and 0 after 0.2
        // seconds, is gone 0.3 seconds later, and its icon stays uncrossed.
        Assert.DoesNotContain("sound", Drop(1, 540, 1300));
        Ingredient milk = DragController.Instance.LastDragged;
        Run("wait 0.2");
        Assert.InRange(milk.transform.position.y, -4.3f, 0f);
        Run("wait 0.3");
        Assert.True(milk == null);
        Assert.False(Find("Canvas/Order/Ingredients/Icon(Clone)[1]").GetComponent<IngredientUI>().IsCrossed());
    }

    [Fact]
    public void TheSpoonStirsAndScoresThePotionAndServeMovesTheLineOn()
    {
        EnterLevel(1);
        Drop(0);
        Drop(1);
        Drop(2);
        // Three matching drops and a stir score 30 and leave the game inactive until Serve is
        // clicked.
        Assert.Contains("sound: stir", Run("wait 0.5", "down 847 691", "up"));
        Assert.Equal(30, ScoreManager.Instance.GetCurrentScore());
        Assert.False(GameManager.IsGameActive);
        string shown = Run("wait 2.1", "show");
        Assert.Contains("Canvas/PotionScreen/Serve button", shown);
        Assert.Contains("Spoon/Foam sprite Foam (0.4, 0.4, 0.9, 1)", shown);
        // Serving closes the potion screen, resets the cauldron foam to white and makes the game
        // active again.
        shown = Run("click Canvas/PotionScreen/Serve", "show");
        Assert.DoesNotContain("PotionScreen", shown);
        Assert.Contains("Cauldron/Foam sprite Foam (1, 1, 1, 1)", shown);
        Assert.True(GameManager.IsGameActive);
        // A stir with the cauldron now empty gives no stir sound. Dropping slot 2 afterwards tints
        // the foam again.
        Assert.DoesNotContain("sound: stir", Run("wait 2.2", "down 847 691", "up"));
        Assert.Contains("Cauldron/Foam sprite Foam (0.6, 0.65, 0.95, 1)", Run("wait 0.6") + Drop(2) + Run("show"));
    }

    [Fact]
    public void TheLeavingCustomerReactsAndItsTearsPayCoins()
    {
        EnterLevel(1);
        // Brewing two of the three ingredients puts 20 of 90 on the bar and makes the customer
        // react Nervous. The customer count drops from 3 to 2, and six coins are shown and saved
        // as Currency.
        Brew(0, 1);
        string shown = Run("show");
        Assert.Contains("Emojis emoji Nervous", shown);
        Assert.Contains("Canvas/Progress slider 20/90 animator\n", shown);
        Assert.Contains("Canvas/Progress/Customers \"2\"", shown);
        Assert.Contains("Canvas/Progress/Coins \"6\"", shown);
        Assert.Equal(6, PlayerPrefs.GetInt("Currency"));
    }

    [Fact]
    public void ServingTheLastCustomerEndsTheLevelWithItsStarsSavedAndTheNextUnlocked()
    {
        EnterLevel(1);
        Brew(0, 1, 2);
        Brew(0, 1, 2);
        // Three full brews serve every customer. The end screen plays three star sounds, fills the
        // third star, reports 100% and unlocks Fire Brew, which is Recipes[1].
        string end = Brew(0, 1, 2) + Run("wait 1", "show");
        Assert.Equal(3, end.Split("sound: star").Length - 1);
        Assert.Contains("Canvas/LevelEnd/Stars animator FillStar3", end);
        Assert.Contains("Canvas/LevelEnd/Progress \"100%\"", end);
        Assert.Contains("Canvas/Unlock/Text \"Fire Brew\"", end);
        Assert.True(shop.Recipes[1].IsUnlocked);
        Assert.Equal(1, PlayerPrefs.GetInt("Level1Played"));
        Assert.Equal(3, PlayerPrefs.GetInt("Level1Stars"));
        Assert.Equal(1, PlayerPrefs.GetInt("Level2Unlocked"));
        // Restart reloads the level with three customers again.
        Assert.Contains("Canvas/Progress/Customers \"3\"", Run("click Canvas/LevelEnd/Restart", "show"));
    }

    [Fact]
    public void TheLastLevelShowsTheLastLevelTextInsteadOfANextLevel()
    {
        // Clearing level 2 shows the last level text, with no Next button and no FilledPotion
        // object.
        EnterLevel(2);
        GameManager.Instance.LevelClear();
        string shown = Run("wait 0.1", "show");
        Assert.Contains("Canvas/LevelEnd/LastText", shown);
        Assert.DoesNotContain("Canvas/LevelEnd/Next", shown);
        Assert.DoesNotContain("FilledPotion", shown);
    }

    [Fact]
    public void TheWorkshopFixesWithCoinsAndItsListScrolls()
    {
        // With 12 coins, fixing the bin charges 3. Both the new balance of 9 and Bin = 1 are
        // saved.
        PlayerPrefs.SetInt("Currency", 12);
        Assert.Contains("Canvas/Coins \"12\"", Run("click Canvas/Play", "click Canvas/Workshop", "show"));
        Assert.Contains("sound: sparkle", Run("click Canvas/FixBin"));
        string shown = Run("show");
        Assert.Contains("Room/BinFixed", shown);
        Assert.Contains("Canvas/Coins \"9\"", shown);
        Assert.Equal(9, PlayerPrefs.GetInt("Currency"));
        Assert.Equal(1, PlayerPrefs.GetInt("Bin"));
        // Dragging the upgrade list by 200 pixels moves its content to y -200.
        Assert.Contains("Canvas/Upgrades content at (0, -200, 0)", Run("down 500 900 Canvas/Upgrades/Content/Item1", "move 500 700", "up", "show"));
    }

    [Fact]
    public void TheTutorialStepsWithNextAndRemovesItselfAtTheEnd()
    {
        EnterLevel(1);
        // Each Next advances the tutorial animator after 0.4 seconds. Step 2 asks to tap the
        // spoon, and the third Next removes the tutorial.
        string shown = Run("click Canvas/Tutorial/Next", "wait 0.4", "show");
        Assert.Contains("Canvas/Tutorial animator Step 2", shown);
        Assert.Contains("Canvas/Tutorial/Text \"Tap the spoon to stir\"", shown);
        Assert.DoesNotContain("Tutorial", Run("click Canvas/Tutorial/Next", "wait 0.4", "click Canvas/Tutorial/Next", "wait 0.4", "show"));
    }

    [Fact]
    public void TheWorkshopLightFadesAwayAndTheCrystalTurns()
    {
        Run("click Canvas/Play", "click Canvas/Workshop");
        Light light = Find("Glow").GetComponent<Light>();
        // The glow is near half intensity after 0.5 seconds and is removed by 1.1 seconds.
        Run("wait 0.5");
        Assert.InRange(light.intensity, 0.4f, 0.6f);
        string shown = Run("wait 0.6", "show");
        Assert.DoesNotContain("Glow", shown);
        Assert.Contains("Crystal sprite Crystal (1, 1, 1, 1) at (540, 960) rotation (0, 0, 0.77, 0.64)", shown);
        // A PolygonLightFade on an object without a Light logs that no light was found.
        new GameObject("Dust").AddComponent<PolygonLightFade>();
        Assert.Contains("No light object found on Dust", Run("wait 0.1"));
    }

    [Fact]
    public void AudioManagerPlaysAndStopsSoundEffects()
    {
        EnterLevel(1);
        AudioSource source = Find("AudioManager").GetComponent<AudioSource>();
        source.clip = new AudioClip { name = "bubbles", length = 5 };
        // PlaySFX prints the clip's name as a sound line. StopSFX stops the manager's AudioSource
        // and clears its clip.
        AudioManager.Instance.PlaySFX(source.clip);
        Assert.Contains("sound: bubbles", Run());
        source.Play();
        AudioManager.Instance.StopSFX();
        Assert.False(source.isPlaying);
        Assert.Null(source.clip);
    }

    [Fact]
    public void ATouchOnTheSpoonIsLogged() => Assert.Contains("Touched Spoon", EnterLevel(1) + Run("tap 847 691"));

    [Fact]
    public void HighScoresAreKeptUnderTheLevelsName()
    {
        EnterLevel(1);
        // High scores are stored under the active level's name. A level with no score reads 0.
        ScoreManager.Instance.SetHighScore(42);
        Assert.Equal(42, ScoreManager.Instance.GetHighScore("Level1"));
        Assert.Equal(0, ScoreManager.Instance.GetHighScore("Level2"));
    }

    [Fact]
    public void UnlockingARecipeAddsItOnce()
    {
        EnterLevel(1);
        // The second unlock of the same recipe adds nothing, so two recipes are available.
        RecipeManager.Instance.UnlockRecipe(shop.Recipes[2]);
        RecipeManager.Instance.UnlockRecipe(shop.Recipes[2]);
        Assert.Equal(2, RecipeManager.Instance.AvailableRecipes.Count);
        Assert.True(shop.Recipes[2].IsUnlocked);
    }
}
