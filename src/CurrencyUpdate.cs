/*
 * Spends saved currency to repair room objects and keeps the results in PlayerPrefs. Start loads
 * the balance, reads the cauldron price from its label, and replays each saved upgrade by calling
 * its Fix method with cost 0. That call hides the broken version, shows the repaired one where
 * there is one, and neither charges nor sparkles. With a real price, a Fix method checks the
 * balance, deducts the price, refreshes the label, saves the new total and sets the object's flag
 * so Start can restore it.
 */
using TMPro;
using UnityEngine;

public class CurrencyUpdate : MonoBehaviour
{
    [SerializeField]
    private TMP_Text m_CurrencyText;
    [SerializeField]
    private TMP_Text m_CauldronCurrencyText;
    [SerializeField]
    private GameObject m_Cauldron;


    /// <summary>
    /// Written to the Currency key after every purchase.
    /// </summary>
    private int currency;
    /// <summary>
    /// Parsed from the cauldron price label in Start; it stays 0 if the text is not an integer.
    /// </summary>
    private int cauldronCurrency;

    [SerializeField]
    private GameObject BadCupboard;
    [SerializeField]
    private GameObject GoodCupboard;


    [SerializeField]
    private GameObject BadBin;
    [SerializeField]
    private GameObject GoodBin;


    [SerializeField]
    private GameObject BadSmallCupboard;
    [SerializeField]
    private GameObject GoodSmallCupboard;


    [SerializeField]
    private GameObject BadCauldron;
    [SerializeField]
    private GameObject GoodCauldron;


    [SerializeField]
    private GameObject BadShelf;


    [SerializeField]
    private AudioClip sparklessfx;
    [SerializeField]
    private AudioSource audioSource;


    void Start()
    {
        // Defaults to 0 when the key has never been saved.
        currency = PlayerPrefs.GetInt("Currency" , 0);
        m_CurrencyText.text = currency.ToString();
        int.TryParse(m_CauldronCurrencyText.text, out cauldronCurrency);

       

        UpdateUpgrades();
    }



    private void UpdateUpgrades()
    {
        // GetInt returns 0 for a missing key, so an upgrade counts as bought only when its flag
        // was saved as 1.
        if (PlayerPrefs.GetInt("Cauldron") == 1)
            FixCauldron(0);

        if (PlayerPrefs.GetInt("SmallCupboard") == 1)
            FixSmallCupboard(0);


        if (PlayerPrefs.GetInt("Cupboard") == 1)
            FixCupboard(0);


        if (PlayerPrefs.GetInt("Bin") == 1)
            FixBin(0);


        if (PlayerPrefs.GetInt("Shelf") == 1)
            FixShelf(0);
    }

    private void PlaySound()
    {
        audioSource.PlayOneShot(sparklessfx);
    }


    #region Fix Objects


    /// <summary>
    /// Unlike the other Fix methods, this one only hides BadShelf, plays no sound, and treats the
    /// shelf as unfixed while BadShelf is active.
    /// </summary>
    public void FixShelf(int cost)
    {
        // A cost of 0 passes for any balance of 0 or more, which is how Start restores upgrades.
        if (currency >= cost)
        {
            if (BadShelf.activeSelf)
            {
                currency -= cost;
                m_CurrencyText.text = currency.ToString();
                PlayerPrefs.SetInt("Currency", currency);

                BadShelf.SetActive(false);

                PlayerPrefs.SetInt("Shelf", 1);
            }


        }
    }


    public void FixCupboard(int cost)
    {
        if (currency >= cost)
        {
            // Checking the repaired object makes a repeat purchase do nothing, so the price is
            // charged once; e.g. balance 50 and cost 30 leave 20, and a second call changes
            // nothing.
            if (!GoodCupboard.activeSelf)
            {
                currency -= cost;
                m_CurrencyText.text = currency.ToString();
                PlayerPrefs.SetInt("Currency", currency);

                BadCupboard.SetActive(false);
                GoodCupboard.SetActive(true);

                // Zero-cost calls come from restoring saved upgrades, so only real purchases play
                // the sparkle.
                if(cost != 0)
                {
                    PlaySound();
                }

                // UpdateUpgrades reads this flag on the next Start.
                PlayerPrefs.SetInt("Cupboard", 1);
            }

        }
    }

    public void FixCauldron(int cost)
    {
        if (currency >= cost)
        {
            if (!GoodCauldron.activeSelf)
            {
                currency -= cost;
                m_CurrencyText.text = currency.ToString();
                PlayerPrefs.SetInt("Currency", currency);

                BadCauldron.SetActive(false);
                GoodCauldron.SetActive(true);

                if (cost != 0)
                {
                    PlaySound();
                }

                PlayerPrefs.SetInt("Cauldron", 1);
            }

        }
    }

    public void FixBin(int cost)
    {
        if (currency >= cost)
        {
            if (!GoodBin.activeSelf)
            {
                currency -= cost;
                m_CurrencyText.text = currency.ToString();
                PlayerPrefs.SetInt("Currency", currency);

                BadBin.SetActive(false);
                GoodBin.SetActive(true);

                if (cost != 0)
                {
                    PlaySound();
                }

                PlayerPrefs.SetInt("Bin", 1);
            }

        }
    }

    public void FixSmallCupboard(int cost)
    {
        if (currency >= cost)
        {
            if (!GoodSmallCupboard.activeSelf)
            {
                currency -= cost;
                m_CurrencyText.text = currency.ToString();
                PlayerPrefs.SetInt("Currency", currency);

                BadSmallCupboard.SetActive(false);
                GoodSmallCupboard.SetActive(true);

                if (cost != 0)
                {
                    PlaySound();
                }

                PlayerPrefs.SetInt("SmallCupboard", 1);
            }

        }
    }
    #endregion
}
