/*
 * Runs a level's customer queue. Start picks a random customer prefab and a random recipe for each
 * slot, places the first customer at the centre and the next off-screen left, and sends all
 * recipes to ScoreManager for the maximum score. Each UpdateCustomerLine call destroys the
 * customer who left earlier and sends the current one right. It also moves the waiting customer to
 * the centre with its order, plays an entry sound two seconds later, and spawns the following
 * customer at the left. When no customer is waiting, it sends the last one right and clears the
 * level after one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CustomerManager : MonoBehaviour
{
    [SerializeField]
    private Customer[] m_CustomerTypes;
    [SerializeField]
    private int m_NumOfCustomers;
    [SerializeField]
    private AudioSource m_audioSource;
    [SerializeField]
    private AudioClip m_EnterSfx;

    private Customer[] m_Customers;
    private RecipeConfig[] m_CustomerRecipes;

    private static CustomerManager m_Instance;


    #region Order Related
    private Customer m_PreviousCustomer;
    private Customer m_CurrentCustomer;
    private Customer m_NextCustomer;

    private int currentIndex = 0;

    /// <summary>
    /// Set by Customer while it moves between slots.
    /// </summary>
    [HideInInspector]
    public bool m_MovingToPosition;

    #endregion

    [SerializeField]
    private GameObject newCharacter;

    public static CustomerManager Instance
    {
        get => m_Instance;
    }

    private void Awake()
    {
        if (m_Instance != null && m_Instance != this)
        {
            Destroy(gameObject);
        }
        else
        {
            m_Instance = this;
        }

        m_CustomerRecipes = new RecipeConfig[m_NumOfCustomers];
    }

    private void Start()
    {
        SetUpCustomers();

        if(newCharacter != null)
        {
            Customer character = newCharacter.GetComponent<Customer>();
            UnlockPopUpScreen.Instance.TriggerPopUp(UnlockType.Character, character);
        }

        currentIndex = 0;
        InitialSetUp();

        ScoreManager.Instance.UpdateMaxScore(m_CustomerRecipes);
    }
    private void SetUpCustomers()
    {
        m_Customers = new Customer[m_NumOfCustomers];

        for (int i = 0; i < m_NumOfCustomers; i++)
        {
            // Entries are prefab references that are instantiated later, and the same type can
            // appear more than once.
            m_Customers[i] = m_CustomerTypes[Random.Range(0, m_CustomerTypes.Length)];
            m_CustomerRecipes[i] = RecipeManager.Instance.GetRandomRecipe();
        }
    }

    private void InitialSetUp()
    {
        m_CurrentCustomer = Instantiate(m_Customers[currentIndex], Vector3.zero, Quaternion.identity, transform);
        // The order is set before PlaceOrder, which reads it.
        m_CurrentCustomer.SetOrder(m_CustomerRecipes[currentIndex]);
        m_CurrentCustomer.SetPosition(ePosition.Centre, false);
        m_CurrentCustomer.PlaceOrder();
           

        if (currentIndex + 1 < m_Customers.Length)
        {
            m_NextCustomer = Instantiate(m_Customers[currentIndex + 1], Vector3.zero, Quaternion.identity, transform);
            m_NextCustomer.SetPosition(ePosition.Left, false);
        }

        CauldronManager.Instance.SetCurrentOrder(m_CurrentCustomer.GetOrder());
        UIManager.Instance.UpdateRecipeUI(m_CurrentCustomer.GetOrder());
    }

    public int GetLevelCustomers() => m_NumOfCustomers;

    public void UpdateCustomerLine()
    {
        // With 3 customers, e.g., the calls at index 0 and 1 move the line forward, and the call
        // at index 2 ends the level.
        if(currentIndex +1  >= m_Customers.Length)
        {
            UpdateLastCustomer();
            return;
        }

        // Only the customer two steps back is destroyed, so the one now leaving can finish its
        // exit move.
        if (m_PreviousCustomer != null)
            Destroy(m_PreviousCustomer.gameObject);

        m_PreviousCustomer = m_CurrentCustomer;
        m_PreviousCustomer.SetPosition(ePosition.Right, true);


        currentIndex ++; 

        m_CurrentCustomer = m_NextCustomer;
        m_CurrentCustomer.SetOrder(m_CustomerRecipes[currentIndex]);
        m_CurrentCustomer.SetPosition(ePosition.Centre, true);
        // The delay equals the two-second wait in Customer.MoveToPosition, so the sound plays as
        // the move starts.
        StartCoroutine(SoundDelay(2f));
        

        if (currentIndex + 1 < m_Customers.Length)
        {
            m_NextCustomer = Instantiate(m_Customers[currentIndex+1], Vector3.zero, Quaternion.identity, transform);
            m_NextCustomer.SetPosition(ePosition.Left, false);
        }
    }

    private IEnumerator SoundDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        m_audioSource.PlayOneShot(m_EnterSfx);
    }

    private void UpdateLastCustomer()
    {
        if (m_PreviousCustomer != null)
            Destroy(m_PreviousCustomer.gameObject);
        m_CurrentCustomer.SetPosition(ePosition.Right, true);

        StartCoroutine(ShowResults());
        
    }

    public Customer GetCurrentCustomer()  => m_CurrentCustomer;

    private IEnumerator ShowResults()
    { 
        yield return new WaitForSeconds(1f);
        GameManager.Instance.LevelClear();
    }
}
