/*
 * Runs the bar game's rounds. A mouse press picks the tagged bar under the cursor, holding the
 * button drags it through BarController.MoveBar, and each frame the win check for the chosen
 * GameMode runs. A win clears gameActive and calls SetBarPosition, which raises playerLevel, shows
 * that many bars and, through delayed Invokes, updates the level text and turns input back on.
 * Input and win checks run only while gameActive is true.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using TMPro;

public class Master : MonoBehaviour
{
    public float speed;

    public KeyholeController Keyhole1;
    public KeyholeController Keyhole2;

    public GameMode gamemode;
    public MovementType movement;
    public BarStartPosition startPosition;

    BarController playerTarget;

    public GameObject[] bars;
    public int playerLevel;
    public TextMeshProUGUI levelText;

    public bool gameActive;

    void Awake()
    {
        for (int i = 0; i < bars.Length; i++)
        {
            // A zero duration makes these bars invisible at once, before SetBarPosition scales the
            // shown ones up.
            bars[i].transform.DOScale(0, 0f);
        }
    }

    void Start()
    {
        playerTarget = null;
        //initialises the array of game objects and their position
        bars = GameObject.FindGameObjectsWithTag("Bar");
        // The bars array is rebuilt from the Bar tag just before this call, so the level maps onto
        // that array's order.
        SetBarPosition(startPosition);
    }

    // Update is called once per frame
    void Update()
    {
        if(gameActive)
        {
            //get player selected bar
            if (Input.GetMouseButtonDown(0))
            {
                // A zero direction makes the raycast a point test at the cursor's world position.
                RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);

                if (hit.collider != null)
                {
                    if (hit.collider.gameObject.tag == "Bar")
                    {
                        playerTarget = hit.collider.gameObject.GetComponent<BarController>();
                    }
                }
            }
            //move the selected bar, release it when the button is let go
            if (Input.GetMouseButton(0) && playerTarget)
            {
                playerTarget.MoveBar(speed, movement);
            }
            if (Input.GetMouseButtonUp(0) && playerTarget)
            {
                playerTarget = null;
            }

            //perform actions depending on win conditions
            WinCondition();
        }


    }


    void SetBarPosition(BarStartPosition bsp)
    {
        playerLevel++;
        //set the up and down position of each bar
        int i = 0;
        foreach (GameObject bar in bars)
        {
            // With playerLevel 2 before the call, it becomes 3, so bars 0 to 2 are shown and the
            // rest are disabled.
            if (i >= playerLevel)
            {
                bar.SetActive(false);
            }
            else
            {
                bar.SetActive(true);
                bar.transform.position = new Vector2(bar.transform.position.x, 3);

                bar.transform.DOScaleX(0.4f, 0.5f).SetEase(Ease.OutBack);
                bar.transform.DOScaleY(0.2f, 0.5f).SetEase(Ease.OutBack);

                // Otherwise each shown bar stays at height 3; RandomRange picks a height and a
                // slider value instead, so every bar needs a Slider component.
                if (bsp == BarStartPosition.RandomRange)
                {
                    bar.transform.position = new Vector2(bar.transform.position.x, Random.Range(-3f, 3f));
                    bar.GetComponent<Slider>().value = Random.Range(0f, 1.0f);
                }

            }
            i++;
        }
        // Invoke finds methods by name, so renaming incrementLevel or startGame stops these calls;
        // input resumes one second after the level starts.
        Invoke("incrementLevel", 0.6f);

        Invoke("startGame", 1.0f);
    }

    void incrementLevel()
    {
        levelText.text = "" + playerLevel;

        // Pulses the level label up to 1.2 and back over 0.4 seconds.
        Sequence s = DOTween.Sequence();
        s.Append(levelText.gameObject.transform.DOScale(1.2f, 0.2f).SetEase(Ease.OutCubic));
        s.Append(levelText.gameObject.transform.DOScale(1.0f, 0.2f).SetEase(Ease.InCubic));
    }

    void startGame()
    {
        gameActive = true;
    }

    void WinCondition()
    {
        if(gamemode == GameMode.MatchBars)
        {
            bool matched = true;
            for (int i = 0; i < bars.Length; i++)
            {
                if(bars[i].activeSelf)
                {
                    // A bar counts as matched within 0.2 of height zero; inactive bars are
                    // ignored.
                    if (Mathf.Abs(bars[i].transform.position.y) > 0.2)
                    {
                        matched = false;
                    }
                }
            }
            if(matched)
            {
                // Cleared first so later frames do not restart the win sequence while its tweens
                // play.
                gameActive = false;
                Sequence s = DOTween.Sequence();

                // Moves bars 0 to 4 to height zero, stretches them together, pauses, then starts
                // the next level; it expects at least five entries in bars.
                s.Append(bars[0].transform.DOMoveY(0, 0.5f).SetEase(Ease.OutCubic)).
                Join(bars[1].transform.DOMoveY(0, 0.5f).SetEase(Ease.OutCubic)).
                Join(bars[2].transform.DOMoveY(0, 0.5f).SetEase(Ease.OutCubic)).
                Join(bars[3].transform.DOMoveY(0, 0.5f).SetEase(Ease.OutCubic)).
                Join(bars[4].transform.DOMoveY(0, 0.5f).SetEase(Ease.OutCubic)).
                Append(bars[0].transform.DOScale(new Vector3(0.4f, 22, 1), 1.0f).SetEase(Ease.OutCubic)).
                Join(bars[1].transform.DOScale(new Vector3(0.4f, 22, 1), 1.0f).SetEase(Ease.OutCubic)).
                Join(bars[2].transform.DOScale(new Vector3(0.4f, 22, 1), 1.0f).SetEase(Ease.OutCubic)).
                Join(bars[3].transform.DOScale(new Vector3(0.4f, 22, 1), 1.0f).SetEase(Ease.OutCubic)).
                Join(bars[4].transform.DOScale(new Vector3(0.4f, 22, 1), 1.0f).SetEase(Ease.OutCubic)).
                AppendInterval(0.5f).
                OnComplete(()=>{
                    SetBarPosition(startPosition);
                });
            }
        }
        else if(gamemode == GameMode.Keyhole)
        {
            if(Keyhole1.isWin && Keyhole2.isWin)
            {
                // Keyhole mode starts the next level at once, with no animation.
                gameActive = false;
                SetBarPosition(startPosition);
            }
        }
    }
}
