/*
 * Recipe asset holding the ingredients an order needs, whose count sets its score, plus its icon,
 * unlock flag, name and colour.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "NewRecipe", menuName = "CustomConfigs/Recipe", order = 1)]
public class RecipeConfig : ScriptableObject
{
    public List<eIngredient> Ingredients;
    public Sprite RecipeIcon;
    public bool IsUnlocked;
    public string RecipeName;
    public Color RecipeColor;
}
