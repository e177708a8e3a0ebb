/*
 * Places the keyhole at a random height on start and keeps isWin true while a Key-tagged collider
 * is inside its trigger; Master polls isWin on two keyholes.
 */
using UnityEngine;

public class KeyholeController : MonoBehaviour
{
    public int keyhole;
    public bool isWin = false;
    public Transform key;

    // Start is called before the first frame update
    void Start()
    {
        // Any keyhole number besides 1 or 2 keeps its scene height.
        if (keyhole == 1)
        {
            transform.position = new Vector2(transform.position.x, Random.Range(-3.2f, 3.2f));
        }
        else if (keyhole == 2)
        {
            transform.position = new Vector2(transform.position.x, Random.Range(-3.2f, 3.2f));
        }
        isWin = false;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Key")
        {
            isWin = true;
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.tag == "Key")
        {
            isWin = false;
        }
    }
}
