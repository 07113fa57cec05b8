/*
 * Shows an unlock pop-up for either a new potion recipe or a customer character. It fills the
 * matching image and the name text, hides the other image, then plays the pop-up animation. One
 * instance is kept in the static Instance, which callers use to reach the pop-up.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public enum UnlockType
{
    Potion,
    Character
}

public class UnlockPopUpScreen : MonoBehaviour
{
    [SerializeField]
    private Image m_UnlockPotionImage;

    [SerializeField]
    private Image m_UnlockCharacterImage;

    [SerializeField]
    private TMP_Text m_UnlockText;

    [SerializeField]
    private Animator m_Animator;

    private static UnlockPopUpScreen m_Instance;
    public static UnlockPopUpScreen Instance
    {
        get => m_Instance;
    }

    void Awake()
    {
        // A later copy destroys its whole GameObject and returns before it can replace the first
        // instance.
        if (m_Instance != null && m_Instance != this)
        {
            Destroy(this.gameObject);
            return;
        }

        m_Instance = this;
    }

    /// <summary>
    /// recipe is read only for Potion and customer only for Character, so the unused argument may
    /// be left out or null.
    /// </summary>
    public void TriggerPopUp(UnlockType type, Customer customer, RecipeConfig recipe = null)
    {
        switch (type)
        {
            case UnlockType.Potion:
                m_UnlockPotionImage.sprite = recipe.RecipeIcon;
                m_UnlockText.text = recipe.RecipeName;
                m_UnlockCharacterImage.gameObject.SetActive(false);
                m_UnlockPotionImage.gameObject.SetActive(true);
                // Showing a potion also marks its recipe unlocked; the Character case changes
                // nothing on the customer.
                recipe.IsUnlocked = true;
                break;
            case UnlockType.Character:
                m_UnlockCharacterImage.sprite = customer.GetCharacterSprite();
                m_UnlockText.text = customer.GetCustomerName();
                m_UnlockCharacterImage.gameObject.SetActive(true);
                m_UnlockPotionImage.gameObject.SetActive(false);
                break;
        }

        m_Animator.Play("UnlockPopUp");
    }
}
