/*
 * A level-select button that unlocks when PlayerPrefs marks its level unlocked, with level 1
 * always open, and shows earned stars once the level has been played.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelButton : MonoBehaviour
{

    [SerializeField]
    private Sprite m_FilledStar;

    [SerializeField]
    private Sprite m_EmptyStar;

    [SerializeField]
    private Button m_LevelButton;

    [SerializeField]
    private int m_LevelNum; // this is the starting index for levels not array index (starts at 1 up to total level count)

    [SerializeField]
    private Image[] m_Stars;


    void Awake()
    {
        // Keys are built from the level number, e.g. level 3 reads Level3Unlocked.
        if(PlayerPrefs.GetInt("Level" + m_LevelNum + "Unlocked") == 1 || m_LevelNum == 1)
        {
            m_LevelButton.interactable = true;
        }


        if(PlayerPrefs.GetInt("Level" + m_LevelNum + "Played") == 1)
        {
            int starCount = PlayerPrefs.GetInt("Level" + m_LevelNum + "Stars", 0);

            // e.g. 2 saved stars with 3 images fills the first two and shows the third empty;
            // starCount must not exceed m_Stars.Length.
            for(int i = 0; i < starCount; i ++)
            {
                m_Stars[i].sprite = m_FilledStar;
                m_Stars[i].gameObject.SetActive(true);
            }

            for(int i = starCount; i < m_Stars.Length; i ++)
            {
                m_Stars[i].sprite = m_EmptyStar;
                m_Stars[i].gameObject.SetActive(true);
            }
        }
        else
        {
            foreach(Image star in m_Stars)
            {
                star.gameObject.SetActive(false);
            }
        }
    }
}
