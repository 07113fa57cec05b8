using System;
using System.Linq;
using System.Reflection;
using PolygonArsenal;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// The assets, prefabs and scenes, built in code with the game's own classes. Art and sounds are
/// blank placeholders with a name and a size or a length.
/// </summary>
public partial class Shop
{
    public IngredientConfig[] Ingredients;
    public RecipeConfig[] Recipes;
    public AudioMixer Mixer;
    private Customer[] m_Customers;
    private GameObject m_LoadingScreen, m_Slot, m_Icon, m_Tear;

    private void MakeAssets()
    {
        Ingredients = new[]
        {
            MakeIngredient(eIngredient.Lavender, new Color(0.6f, 0.4f, 0.8f)),
            MakeIngredient(eIngredient.Milk, new Color(1, 1, 0.95f)),
            MakeIngredient(eIngredient.SleepyStar, new Color(0.2f, 0.3f, 0.9f)),
            MakeIngredient(eIngredient.RedChili, new Color(0.9f, 0.1f, 0.1f)),
            MakeIngredient(eIngredient.Honey, new Color(1, 0.75f, 0.1f)),
        };
        Recipes = new[]
        {
            MakeRecipe("SleepTonic", "Sleep Tonic", new Color(0.4f, 0.4f, 0.9f), true, eIngredient.Lavender, eIngredient.Milk, eIngredient.SleepyStar),
            MakeRecipe("FireBrew", "Fire Brew", new Color(0.9f, 0.3f, 0.1f), false, eIngredient.RedChili, eIngredient.Honey, eIngredient.Milk),
            MakeRecipe("SweetDream", "Sweet Dream", new Color(1, 0.8f, 0.6f), false, eIngredient.Honey, eIngredient.Milk, eIngredient.Lavender),
        };
        Mixer = new AudioMixer { name = "Mixer" };
        Mixer.exposed["volume"] = 0;
        Mixer.exposed["sfx"] = 0;
        m_Customers = new[] { MakeCustomer("Witch"), MakeCustomer("Knight"), MakeCustomer("Fairy") };

        m_LoadingScreen = Prefab("LoadingScreen");
        m_LoadingScreen.SetActive(false);
        Add<LoadingScreen>(m_LoadingScreen, "m_Slider", Add<Slider>(Make("Slider", m_LoadingScreen)), "m_SliderText", Add<Text>(Make("Text", m_LoadingScreen)));
        m_Slot = Prefab("Slot");
        Add<InventoryItem>(m_Slot, "m_Icon", Add<Image>(Make("Icon", m_Slot)));
        m_Icon = Prefab("Icon");
        Add<IngredientUI>(m_Icon, "m_Icon", Add<Image>(Make("Icon", m_Icon)),
            "m_CrossedLine", Add<Image>(Make("Line1", m_Icon), "m_FillAmount", 0f), "m_CrossedLine2", Add<Image>(Make("Line2", m_Icon), "m_FillAmount", 0f));
        m_Tear = Prefab("Tear");
        Add<SpriteRenderer>(m_Tear, "sprite", Art("Tear", 0.2f, 0.2f));
        Add<SpawnedTears>(m_Tear, "speed", 8f);
    }

    private static IngredientConfig MakeIngredient(eIngredient type, Color color)
    {
        GameObject prefab = Prefab(type.ToString());
        Sprite art = Art(type.ToString(), 0.6f, 0.6f);
        Add<SpriteRenderer>(prefab);
        Add<Collider2D>(prefab, "size", new Vector2(0.6f, 0.6f), "isTrigger", true);
        Add<Ingredient>(prefab, "m_IngredientType", type, "m_IconSprite", art, "m_Color", color);
        return new IngredientConfig { name = type.ToString(), IngredientType = type, IngredientPrefab = prefab, Icon = art, IsUnlocked = true };
    }

    private static RecipeConfig MakeRecipe(string name, string title, Color color, bool unlocked, params eIngredient[] ingredients) =>
        new RecipeConfig { name = name, RecipeName = title, RecipeColor = color, RecipeIcon = Art(name), IsUnlocked = unlocked, Ingredients = ingredients.ToList() };

    private static Customer MakeCustomer(string name)
    {
        GameObject go = Prefab(name);
        return Add<Customer>(go, "m_spriteRenderer", Add<SpriteRenderer>(go, "sprite", Art(name, 2, 3)), "m_animator", Add<Animator>(go),
            "m_OrderIcon", Add<Image>(Make("Order", go)), "m_CustomerName", name);
    }

    private void BuildMainMenu()
    {
        MakeCamera();
        GameObject canvas = Make("Canvas", rect: true);
        ((RectTransform)canvas.transform).SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 800);
        ((RectTransform)canvas.transform).SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 1920);
        canvas.AddComponent<CanvaScaler>();
        MainMenu menu = canvas.AddComponent<MainMenu>();
        MakeButton(canvas, "Play", menu.PlayGame);
        MakeButton(canvas, "Quit", menu.QuitGame);
        GameObject settings = Make("Settings", canvas);
        SettingsMenu volumes = Add<SettingsMenu>(settings, "m_AudioMixer", Mixer);
        Add<Slider>(Make("Music", settings), "minValue", -80f, "maxValue", 0f, "onValueChanged", (Action<float>)volumes.SetBGVolume);
        Add<Slider>(Make("Effects", settings), "minValue", -80f, "maxValue", 0f, "onValueChanged", (Action<float>)volumes.SetSFXVolume);
        GameObject music = Make("Music");
        Add<AudioScript>(music, "m_audioSorce", Add<AudioSource>(music), "m_firstAudio", Sound("intro", 3), "m_secondAudio", Sound("theme", 20));
    }

    private void BuildLevelSelect()
    {
        MakeCamera();
        GameObject canvas = Make("Canvas");
        LevelLoader loader = Add<LevelLoader>(Make("LevelLoader"), "m_LoadingScreen", m_LoadingScreen);
        backtolevelselect back = canvas.AddComponent<backtolevelselect>();
        Sprite filled = Art("StarFilled"), empty = Art("StarEmpty");
        for (int level = 1; level <= 2; level++)
        {
            int scene = level + 1;
            GameObject go = MakeButton(canvas, "Level" + level, () => loader.LoadLevel(scene), false);
            Image[] stars = Enumerable.Range(1, 3).Select(i => Add<Image>(Make("Star" + i, go))).ToArray();
            Add<LevelButton>(go, "m_FilledStar", filled, "m_EmptyStar", empty, "m_LevelButton", go.GetComponent<Button>(), "m_LevelNum", level, "m_Stars", stars);
        }
        MakeButton(canvas, "Workshop", () => back.LoadLevel("Workshop"));
        MakeButton(canvas, "Back", () => back.LoadLevel("MainMenu"));
    }

    private void BuildWorkshop()
    {
        MakeCamera();
        GameObject canvas = Make("Canvas");
        GameObject room = Make("Room");
        GameObject Piece(string name, bool active = true)
        {
            GameObject go = Make(name, room);
            Add<SpriteRenderer>(go, "sprite", Art(name));
            go.SetActive(active);
            return go;
        }
        GameObject sound = Make("Sparkle");
        CurrencyUpdate currency = Add<CurrencyUpdate>(Make("Currency"), "m_CurrencyText", Label(canvas, "Coins", ""), "m_CauldronCurrencyText", Label(canvas, "CauldronCost", "20"),
            "BadCupboard", Piece("Cupboard"), "GoodCupboard", Piece("CupboardFixed", false), "BadBin", Piece("Bin"), "GoodBin", Piece("BinFixed", false),
            "BadSmallCupboard", Piece("SmallCupboard"), "GoodSmallCupboard", Piece("SmallCupboardFixed", false),
            "BadCauldron", Piece("Cauldron"), "GoodCauldron", Piece("CauldronFixed", false), "BadShelf", Piece("Shelf"),
            "sparklessfx", Sound("sparkle"), "audioSource", Add<AudioSource>(sound));
        MakeButton(canvas, "FixCupboard", () => currency.FixCupboard(10));
        MakeButton(canvas, "FixSmallCupboard", () => currency.FixSmallCupboard(5));
        MakeButton(canvas, "FixBin", () => currency.FixBin(3));
        MakeButton(canvas, "FixCauldron", () => currency.FixCauldron(20));
        MakeButton(canvas, "FixShelf", () => currency.FixShelf(2));
        GameObject upgrades = Make("Upgrades", canvas);
        ScrollRect scroll = Add<ScrollRect>(upgrades, "content", (RectTransform)Make("Content", upgrades, rect: true).transform);
        foreach (string item in new[] { "Item1", "Item2", "Item3" }) Add<UpgradeScript>(Make(item, scroll.content.gameObject), "yourScrollRect", scroll);
        GameObject glow = Make("Glow");
        Add<Light>(glow);
        Add<PolygonLightFade>(glow, "life", 1f);
        GameObject crystal = Make("Crystal");
        Add<SpriteRenderer>(crystal, "sprite", Art("Crystal"));
        Add<PolygonRotation>(crystal, "rotateVector", new Vector3(0, 0, 90));
        backtolevelselect back = canvas.AddComponent<backtolevelselect>();
        MakeButton(canvas, "Back", () => back.LoadLevel("LevelSelect"));
    }

    /// <summary>
    /// A level: the managers, the order, inventory, cauldron, spoon, counter, customer line,
    /// progress bar, pop-ups and, on level 1, the tutorial. The customer line is made before the
    /// progress bar, so its Start sets the max score first, as the project's execution order does.
    /// </summary>
    private void BuildLevel(int number)
    {
        bool last = number == 2;
        MakeCamera();
        GameObject canvas = Make("Canvas");
        GameObject game = Make("GameManager");
        game.AddComponent<GameManager>();
        game.AddComponent<DragController>();
        game.AddComponent<TapController>();
        GameObject sfx = Make("AudioManager");
        AudioManager audio = Add<AudioManager>(sfx, "m_audioSource", Add<AudioSource>(sfx));
        AudioClip click = Sound("click", 0.2f);
        GameObject SoundButton(GameObject parent, string name, Action action) => MakeButton(parent, name, () => { audio.PlaySFX(click); action(); });

        Add<RecipeManager>(Make("RecipeManager"), "m_Recipes", Recipes, "m_AvailableRecipes", Recipes.Take(number).ToList());
        Add<InventoryManager>(Make("Inventory", canvas), "m_IngredientUIPrefab", m_Slot, "m_IngredientConfigs", Ingredients);
        GameObject order = Make("Order", canvas);
        GameObject end = Make("LevelEnd", canvas);
        GameObject potion = Make("PotionScreen", canvas);
        UIManager ui = Add<UIManager>(Make("UIManager"), "m_RecipeHeading", Label(order, "Recipe", ""), "m_RecipeList", Make("Ingredients", order),
            "m_IngredientPrefab", m_Icon, "m_LevelEndPopup", end, "m_MixPotionScreen", potion);
        SoundButton(potion, "Serve", ui.PotionMixed);
        potion.SetActive(false);
        GameObject unlock = Make("Unlock", canvas);
        Add<UnlockPopUpScreen>(unlock, "m_UnlockPotionImage", Add<Image>(Make("Potion", unlock)), "m_UnlockCharacterImage", Add<Image>(Make("Character", unlock)),
            "m_UnlockText", Label(unlock, "Text", ""), "m_Animator", Add<Animator>(unlock, "state", "Hidden"));

        GameObject cauldron = Make("Cauldron", tag: "Cauldron", position: new Vector3(0, -2.2f));
        Add<Collider2D>(cauldron, "size", new Vector2(2.4f, 1.4f), "isTrigger", true);
        GameObject spoonObject = Make("Spoon", tag: "Spoon", position: new Vector3(1.6f, -1.4f));
        Add<Collider2D>(spoonObject, "size", new Vector2(0.5f, 1.6f));
        Animator stir = Add<Animator>(spoonObject);
        Spoon spoon = Add<Spoon>(spoonObject, "m_animator", stir, "m_FoamSprite", Foam(spoonObject, "Foam"), "m_FoamSprite2", Foam(spoonObject, "Foam2"),
            "m_audioSource", Add<AudioSource>(spoonObject, "clip", Sound("stir", 2)));
        stir.events.Add(("Stir", 2f, spoon.StopStirSFX));
        stir.events.Add(("Stir", 2f, spoon.ShowPotionScreen));
        Add<CauldronManager>(cauldron, "m_Spoon", spoon, "m_FoamSprite", Foam(cauldron, "Foam"), "m_FoamSprite2", Foam(cauldron, "Foam2"),
            "m_audioSource", Add<AudioSource>(cauldron), "Dropsfx", Sound("drop"), "m_PenaltyScore", 6f);
        Add<Collider2D>(Make("Counter", tag: "InvalidDrop", position: new Vector3(0, 1.75f)), "size", new Vector2(5.625f, 3.5f));

        LevelLoader loader = Add<LevelLoader>(Make("LevelLoader"), "m_LoadingScreen", m_LoadingScreen);
        backtolevelselect back = loader.gameObject.AddComponent<backtolevelselect>();
        GameObject starObject = Make("Stars", end);
        Animator stars = Add<Animator>(starObject);
        StarsAudio starSound = Add<StarsAudio>(starObject, "m_audioSource", Add<AudioSource>(starObject, "clip", Sound("star", 0.3f)));
        for (int n = 1; n <= 3; n++)
            for (int i = 1; i <= n; i++) stars.events.Add(("FillStar" + n, 0.4f * i, starSound.PlayStarSound));
        GameObject lastText = Label(end, "LastText", "You have brewed your way through every level!").gameObject;
        lastText.SetActive(false);
        LevelStatsScreen stats = Add<LevelStatsScreen>(end, "m_StarAnimator", stars, "m_ProgressText", Label(end, "Progress", ""),
            "m_FilledPotion", Add<Image>(Make("FilledPotion", end), "m_FillAmount", 0f), "m_EmptyPotion", Make("EmptyPotion", end),
            "config", last ? null : Recipes[1], "m_LastText", lastText, "m_NextButton", SoundButton(end, "Next", () => loader.LoadLevel(number + 2)));
        SoundButton(end, "Restart", loader.RestartLevel);
        SoundButton(end, "LevelSelect", () => back.LoadLevel("LevelSelect"));

        GameObject line = Make("Customers");
        Add<CustomerManager>(line, "m_CustomerTypes", m_Customers.Take(last ? 3 : 2).ToArray(), "m_NumOfCustomers", 3, "m_audioSource", Add<AudioSource>(line),
            "m_EnterSfx", Sound("enter"), "newCharacter", last ? m_Customers[2].gameObject : null);
        GameObject emojis = Make("Emojis");
        Add<ScoreManager>(Make("ScoreManager"), "m_renderer", Add<ParticleSystemRenderer>(emojis), "m_ParticleSystem", Add<ParticleSystem>(emojis),
            "m_Emojis", Enum.GetNames(typeof(eEmoji)).Select(n => new Material { name = n }).ToArray(), "m_LevelStats", stats, "m_TearsPrefab", m_Tear);
        GameObject bar = Make("Progress", canvas);
        GameObject coins = Make("Coins", bar, "CurrencyUI", new Vector3(950, 1850));
        Add<ProgressBar>(bar, "m_CustomerCountText", Label(bar, "Customers", ""), "m_CurrencyText", Add<TMP_Text>(coins), "m_ProgressSlider", Add<Slider>(bar), "m_Animator", Add<Animator>(bar));

        if (last) return;
        GameObject tip = Make("Tutorial", canvas);
        string[] steps = { "Drag each ingredient of the order into the cauldron", "Tap the spoon to stir", "Serve the potion to the customer" };
        Animator animator = Add<Animator>(tip, "state", "Step 1");
        TutorialManager tutorial = Add<TutorialManager>(tip, "m_Animator", animator, "text", Label(tip, "Text", steps[0]), "Instructions", steps);
        animator.events.Add(("Step 2", 0.3f, tutorial.UpdateText));
        animator.events.Add(("Step 3", 0.3f, tutorial.UpdateText));
        animator.events.Add(("Step 4", 0.3f, tutorial.DestroySelf));
        SoundButton(tip, "Next", tutorial.UpdateInstructions);
    }

    private static void MakeCamera() => Add<Camera>(Make("MainCamera", tag: "MainCamera", position: new Vector3(0, 0, -10)));

    private static SpriteRenderer Foam(GameObject parent, string name) => Add<SpriteRenderer>(Make(name, parent), "sprite", Art("Foam"));

    private static GameObject MakeButton(GameObject parent, string name, Action click, bool interactable = true)
    {
        GameObject go = Make(name, parent);
        Add<Button>(go, "interactable", interactable, "onClick", click);
        return go;
    }

    private static TMP_Text Label(GameObject parent, string name, string text) => Add<TMP_Text>(Make(name, parent), "text", text);

    // A child starts where its parent is.
    private static GameObject Make(string name, GameObject parent = null, string tag = "Untagged", Vector3? position = null, bool rect = false)
    {
        GameObject go = new GameObject(name, parent?.transform, rect) { tag = tag };
        go.transform.position = position ?? parent?.transform.position ?? Vector3.zero;
        return go;
    }

    private static GameObject Prefab(string name)
    {
        GameObject go = new GameObject(name);
        Engine.Prefab(go);
        return go;
    }

    /// <summary>
    /// Adds a component and sets its fields by name, as Unity's loader sets serialized fields.
    /// </summary>
    private static T Add<T>(GameObject go, params object[] fields) where T : Component, new()
    {
        T component = go.AddComponent<T>();
        for (int i = 0; i < fields.Length; i += 2) Field(typeof(T), (string)fields[i]).SetValue(component, fields[i + 1]);
        return component;
    }

    private static FieldInfo Field(Type type, string name) =>
        type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) ?? Field(type.BaseType, name);

    private static Sprite Art(string name, float width = 1, float height = 1) => new Sprite { name = name, bounds = new Bounds(Vector3.zero, new Vector3(width, height, 0)) };
    private static AudioClip Sound(string name, float length = 1) => new AudioClip { name = name, length = length };
}
