/*
 * Fakes matchmaking for a PvP game through a timed chain. Start shows the player's skin; after a
 * delay, ShowSearchResult reveals an opponent with a random name and the AI skin; Disappear
 * triggers the exit animations; one second later, EnterPvPGame switches the mode to PvP and swaps
 * this view for PvPView. The steps are linked by Invoke with method names as strings, so renaming
 * a method breaks the chain.
 */
using System.Collections;
using RenveVel;
using UnityEngine;
using UnityEngine.UI;

public class PvPLoadingView : MonoBehaviour
{
    private const float AVATOR_SCALE = 1.3f;
    private const float MARK_SCALE = 1.5f;
    private const float ANIM_DURATION = 0.3f;

    [Header("玩家UI")]
    public GameObject PlayerPart;
    public Image PlayerAvator;
    public Text PlayerName;

    [Header("AI UI")]
    public GameObject AIPart;
    public Image OpponentAvator;
    public Text OpponentName;

    //搜寻时展示的动画
    [Header("动画相关")]
    public Image SearchImg;
    public Text SearchTxt;
    public Text centerTxt;

    [Header("VS")]
    public GameObject vs;

    private Coroutine coroutine;

    private void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
        PlayerAvator.sprite = BallSkinManager.Instance.CurrentBallSkin;
        PlayerName.text = "YOU";

        BallSkinManager.Instance.InitAISkin();

        // The integer overload of Random.Range excludes its maximum, so this delay is 2 seconds.
        Invoke("ShowSearchResult", Random.Range(2, 3));
    }

    private void OnDestroy()
    {
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }
    }

    //展示匹配到的玩家
    public void ShowSearchResult()
    {
        SearchImg.gameObject.SetActive(false);
        SearchTxt.gameObject.SetActive(false);

        // The name is User_ followed by a 6-character string from RandomUtil.
        OpponentName.text = "User_" + RandomUtil.RandomStringInSize(6);

        OpponentAvator.sprite = BallSkinManager.Instance.AIBallSkin;

        OpponentName.gameObject.SetActive(true);
        OpponentAvator.gameObject.SetActive(true);

        Invoke("Disappear", 2f);
    }

    private void Disappear()
    {
        AIPart.GetComponent<Animator>().SetTrigger("Disappear");
        PlayerPart.GetComponent<Animator>().SetTrigger("Disappear");
        vs.GetComponent<Animator>().SetTrigger("Disappear");

        Invoke("AvatorShowAnimation", 1f);

    }

    private void AvatorShowAnimation()
    {
        coroutine = StartCoroutine(EnterPvPGame());
    }

    IEnumerator EnterPvPGame()
    {
        yield return null;
        UserDataManager.Instance.CurrentPattern = PRIROLIOGameModel.PvP;
        // Destroy takes effect at the end of the frame, so the next line still runs.
        Destroy(gameObject);
        DorneTra.WindowUtil.ShowNormalWindow("PvPView");
    }
}
