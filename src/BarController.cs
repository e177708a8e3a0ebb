using UnityEngine;

/// <summary>
/// Drags one bar and, in BarOtherBars mode, moves up to two randomly linked bars by fixed factors.
/// Every position is held within ±capY.
/// </summary>
public class BarController : MonoBehaviour
{
    public Transform Key1;
    public Transform Key2;
    public Transform Bar1;
    public Transform Bar2;

    public float magnitudeKey1;
    public float magnitudeKey2;
    public float magnitudeBar1;
    public float magnitudeBar2;

    public float capY;

    // Start is called before the first frame update
    void Start()
    {
        // Half-height of the play area. Both the dragged bar and the linked bars are clamped to
        // ±3.
        capY = 3;

        RandomSetMagnitudes();

        RandomSelectBars();
    }

    // Update is called once per frame
    void Update()
    {
        // Pitch follows the bar's height every frame, so moving a bar changes its tone.
        GetComponent<AudioSource>().pitch = transform.position.y;
    }

    /// <summary>
    /// Random.Range with ints excludes the max. Key factors fall in -6..5 and bar factors in -2..1,
    /// and any zero becomes 1. So bar factors are only -2, -1 or 1, never zero, which keeps the
    /// divisions in MoveBar defined.
    /// </summary>
    void RandomSetMagnitudes()
    {
        magnitudeKey1 = Random.Range(-6, 6);
        magnitudeKey2 = Random.Range(-6, 6);

        magnitudeBar1 = Random.Range(-2, 2);
        magnitudeBar2 = Random.Range(-2, 2);

        if(magnitudeKey1 == 0)
        {
            magnitudeKey1 = 1;
        }
        if (magnitudeKey2 == 0)
        {
            magnitudeKey2 = 1;
        }
        if (magnitudeBar1 == 0)
        {
            magnitudeBar1 = 1;
        }
        if (magnitudeBar2 == 0)
        {
            magnitudeBar2 = 1;
        }
    }

    /// <summary>
    /// A linked bar is left null when the random pick is this bar itself, or when the second pick
    /// repeats the first. So a bar links to zero, one or two others.
    /// </summary>
    void RandomSelectBars()
    {
        GameObject[] allBars = GameObject.FindGameObjectsWithTag("Bar");

        Bar1 = allBars[Random.Range(0, allBars.Length)].transform;
        if(Bar1 == this.gameObject.transform)
        {
            Bar1 = null;
        }
        Bar2 = allBars[Random.Range(0, allBars.Length)].transform;
        if (Bar2 == this.gameObject.transform || Bar2 == Bar1)
        {
            Bar2 = null;
        }
    }

    /// <summary>
    /// Each linked bar moves by the dragged bar's step times its factor. If that step would push a
    /// linked bar past ±capY, the drag target is cut back first, so that the bar stops at the cap it
    /// would pass. Later links and this bar then use the reduced target.
    /// </summary>
    public void MoveBar(float speed, MovementType movement)
    {
        //get position of the mouse relative to the camera
        Vector2 mousePos = new Vector2(transform.position.x, Camera.main.ScreenToWorldPoint(Input.mousePosition).y);
        // check if not passing cap   
        mousePos = CheckCap(mousePos, false);

        //move the other bars
        if (movement == MovementType.BarOtherBars)
        {
            if(Bar1 != null)
            {
                if (Bar1.gameObject.activeSelf)
                {
                    Vector2 newPos1 = new Vector2(Bar1.transform.position.x, Bar1.transform.position.y + (mousePos.y - transform.position.y) * magnitudeBar1);

                    float y = newPos1.y;

                    if (capReached(y))
                    {
                        Debug.Log("bar1capreached");
                        //if outside of play area
                        var diff = (y - Mathf.Clamp(y, -capY, capY)) / magnitudeBar1;

                        mousePos = new Vector2(mousePos.x, mousePos.y - diff);
                    }

                    MoveOther(Bar1, magnitudeBar1, mousePos, speed);
                }
            }
            if(Bar2 != null)
            {
                if (Bar2.gameObject.activeSelf)
                {
                    Vector2 newPos2 = new Vector2(Bar2.transform.position.x, Bar2.transform.position.y + (mousePos.y - transform.position.y) * magnitudeBar2);

                    float y = newPos2.y;

                    if (capReached(y))
                    {
                        var diff = (y - Mathf.Clamp(y, -capY, capY)) / magnitudeBar2;

                        mousePos = new Vector2(mousePos.x, mousePos.y - diff);
                    }

                    MoveOther(Bar2, magnitudeBar2, mousePos, speed);
                }
            }
        }
        //move itself
        transform.position = Vector2.Lerp(transform.position, mousePos, Time.deltaTime * speed);
    }

    void MoveOther(Transform bar, Vector2 newPos, float speed)
    {
        bar.transform.position = Vector2.Lerp(bar.position, newPos, Time.deltaTime * speed);
    }

    /// <summary>
    /// The offset is measured from this bar's current y, so this must run before this bar moves
    /// itself.
    /// </summary>
    void MoveOther(Transform bar, float magnitude, Vector2 target, float speed)
    {
        Vector2 newPos = new Vector2(bar.position.x, bar.position.y + (target.y - transform.position.y) * magnitude);

        //cap the position
        newPos = CheckCap(newPos, true);

        bar.transform.position = Vector2.Lerp(bar.position, newPos, Time.deltaTime * speed);
    }

    bool capReached(float y)
    {
        bool value = false;
        if (y > capY || y < -capY)
        {
            value = true;
        }
        return value;
    }

    Vector2 CheckCap(Vector2 pos, bool isKey)
    {
        if (pos.y > capY)
        {
            pos.y = capY;
        }
        else if (pos.y < -capY)
        {
            pos.y = -capY;
        }

        return pos;
    }
}
