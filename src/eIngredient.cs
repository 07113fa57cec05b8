/// <summary>
/// Lists the twenty-one ingredient kinds; values run in declaration order from Banana at zero to
/// Nutmeg at twenty.
/// </summary>
public enum eIngredient
{
    Banana,
    Chamomile,
    Garlic,
    Honey,
    Lavender,
    Lemon,
    LiquidSunlight,
    Milk,
    RedChili,
    Salt,
    SleepyStar,
    SnakeVenom,
    SunflowerSeeds,
    Tomato,
    Water,
    CinnamonStick,
    Coffee,
    DragonClaw,
    HeavyCream,
    LightningBolt,
    Nutmeg
}
