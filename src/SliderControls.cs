/*
 * Links this slider to relatedTo so a drag moves it by the same change times relatedMagnitude,
 * refusing the drag when the linked slider would reach 0 or 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderControls : MonoBehaviour
{
    public Slider relatedTo;
    public float relatedMagnitude;
    public float prevValue;

    // Start is called before the first frame update
    void Start()
    {
        prevValue = Random.Range(0f, 1f);
        GetComponent<Slider>().value = prevValue;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnDrag()
    {
        bool move = false;
        float value = relatedTo.value + (prevValue - GetComponent<Slider>().value) * -relatedMagnitude;

        if((prevValue - this.GetComponent<Slider>().value) > 0)
        {
            // Example: prevValue 0.5 dragged to 0.4 with magnitude 2 takes relatedTo from 0.3 to
            // 0.1; from 0.15 it would reach -0.05, so this slider snaps back.
            if((relatedTo.value == 0) || value <= 0)
            {
                this.GetComponent<Slider>().value = prevValue;
            }
            else
            {
                move = true;
            }
        } 
        else if ((prevValue - this.GetComponent<Slider>().value) < 0)
        {
            if ((relatedTo.value == 1) || value >= 1)
            {
                this.GetComponent<Slider>().value = prevValue;
            }
            else
            {
                move = true;
            }
        }
        if(move)
        {
            relatedTo.value = value;
            // prevValue advances only on an accepted move.
            prevValue = GetComponent<Slider>().value;
        }
    }
}
