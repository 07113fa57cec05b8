using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TutorialManager : MonoBehaviour
{
    [SerializeField]
    private int currentTip;

    [SerializeField]
    private Animator m_Animator;

    [SerializeField]
    private TMP_Text text;

    [SerializeField]
    private string[] Instructions;

    //Call this when moving to another button in the tutorial
    public void UpdateInstructions()
    {
        currentTip++;
        // Animator states are numbered from one while currentTip counts from zero, so after the
        // increment tip 1 plays state "Step 2".
        m_Animator.Play("Step " + (currentTip + 1));
    }

    //Call this in the animator to update the text.
    public void UpdateText()
    {
        // currentTip must still be below Instructions.Length when the animator calls this.
        text.text = Instructions[currentTip];
    }

    //Call this at the end of the dialogue/animation if you want the tutorial to automatically delete itself.
    public void DestroySelf()
    {
        Destroy(gameObject);
    }
}
