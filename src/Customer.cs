/*
 * A queued customer that slides between three horizontal slots one screen-width apart and places
 * its order when it reaches the centre. SetPosition records the target slot, then either moves the
 * customer there at once or starts MoveToPosition. When the customer is heading right, the
 * coroutine first scores its order. It then waits two seconds, lerps to the slot while
 * CustomerManager's m_MovingToPosition flag is raised, and calls PlaceOrder on reaching the
 * centre. PlaceOrder passes the recipe to CauldronManager and UIManager and shows the recipe icon.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class Customer : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer m_spriteRenderer;
    [SerializeField]
    private Animator m_animator;

    [SerializeField]
    private Image m_OrderIcon;

    private ePosition currentPosition = ePosition.Centre;
    [SerializeField]
    private RecipeConfig m_ItemOrdered;

    [SerializeField]
    private string m_CustomerName;

    private bool m_bIsMoving;


    public void SetOrder(RecipeConfig recipe)
    {
        m_ItemOrdered = recipe;
    }

    public Sprite GetCharacterSprite()
    {
        return m_spriteRenderer.sprite;
    }

    public string GetCustomerName()
    {
        return m_CustomerName;
    }
    /// <summary>
    /// Takes Centre as half the screen width minus half the sprite width w, e.g. 960 − w/2 on a
    /// 1920-wide screen; Left subtracts 1920 from that and Right adds 1920. The result is mapped to
    /// world space and raised 0.6 units.
    /// </summary>
    public void SetPosition(ePosition position, bool Move = true)
    {
        Sprite sprite = m_spriteRenderer.sprite;
        float centreX = Screen.width / 2f - sprite.bounds.size.x / 2f;
        float centreY = Screen.height / 2f -sprite.bounds.size.y / 2f;
        float x = 0;

        currentPosition = position;

        switch (position)
        {
            case ePosition.Centre:
                x = centreX;
                break;
            case ePosition.Left:
                x = centreX - Screen.width;
                break;
            case ePosition.Right:
                x = centreX + Screen.width;
                break;
        }

        Vector3 screenPosition = new Vector3(x, centreY, 0);
        Vector3 worldPosition = Camera.main.ScreenToWorldPoint(screenPosition);
        worldPosition.z = 0;
        worldPosition.y += 0.6f;

        if (Move)
        {
            if (!m_bIsMoving)
                StartCoroutine(MoveToPosition(worldPosition, 0.7f));
        }
        else
        {
            this.transform.position = worldPosition;
        }
    }

    private IEnumerator MoveToPosition(Vector3 targetPosition, float duration)
    {
       
        if (currentPosition == ePosition.Right)
        {
            m_animator.SetBool("PlacingOrder", false);
        
            // Scores 10 per ingredient, e.g. a three-ingredient recipe passes 30.
            ScoreManager.Instance.CalculateCustomerScore(m_ItemOrdered.Ingredients.Count * 10);
        }


        yield return new WaitForSeconds(2f);

        CustomerManager.Instance.m_MovingToPosition = true;
        m_bIsMoving = true;
        float time = 0;
        Vector2 startPosition = transform.position;

        while (time < duration)
        {
            transform.position = Vector2.Lerp(startPosition, targetPosition, time / duration);
            time += Time.deltaTime;
            yield return null;
        }

        // Snaps to the exact target, because the last lerp step stops short of t = 1.
        transform.position = targetPosition;

        if (currentPosition == ePosition.Centre)
        {
            PlaceOrder();
        }


        m_bIsMoving = false;
        CustomerManager.Instance.m_MovingToPosition = false;
    }

    public RecipeConfig GetOrder()
    {
        return m_ItemOrdered;
    }

    public void PlaceOrder()
    {
        m_animator.SetBool("PlacingOrder", true);
        CauldronManager.Instance.SetCurrentOrder(m_ItemOrdered);
        UIManager.Instance.UpdateRecipeUI(m_ItemOrdered);
        m_OrderIcon.sprite = m_ItemOrdered.RecipeIcon;
    }

}
