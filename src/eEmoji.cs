/// <summary>
/// Lists the five emoji moods, from InLove to Sick.
/// </summary>
public enum eEmoji
{
    InLove,
    Happy,
    Nervous,
    Angry,
    Sick
}
