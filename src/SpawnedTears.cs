/*
 * Each spawned tear starts near the screen centre, flies toward the object tagged CurrencyUI and
 * adds one currency when it arrives.
 */
using UnityEngine;

public class SpawnedTears : MonoBehaviour
{
    [SerializeField] private float speed;

    private Vector3 target = Vector3.zero;

    public void Awake()
    {
        float x = Screen.width / 2f;
        float y = Screen.height / 2f;

        Vector3 screenPos = new Vector3(x, y);
        Vector3 randPos = Camera.main.ScreenToWorldPoint(screenPos);

        // The random offset places each tear at a different spot around the centre.
        randPos += new Vector3(Random.Range(-1.5f, 1.5f), Random.Range(-1f, 1.5f), 10);

        this.transform.position = randPos;

        // The tagged object's position is read as screen coordinates and converted to the world
        // target, flattened to z 0.
        Vector3 currencyUILocation = Camera.main.ScreenToWorldPoint(GameObject.FindWithTag("CurrencyUI").transform.position);
        currencyUILocation.z = 0f;

        target =  currencyUILocation;
    }

    void Update()
    {
        // A zero vector doubles as "no target" and leaves the tear where it is.
        if (target != Vector3.zero)
        {
            float step = speed * Time.deltaTime;
            transform.position = Vector3.MoveTowards(this.transform.position, target, step);

            if (Vector3.Distance(this.transform.position, target) < 0.1f)
            {
                ScoreManager.Instance.UpdateCurrency();
                Destroy(gameObject);
            }
        }
    }
}
