/*
 * Settings screen that edits the AI challenge level and starts a classic game. Start shows the
 * current level, and EnterShootScene writes the field back into the AIMode asset before closing
 * the window and loading the main scene.
 */
using UnityEngine;
using UnityEngine.UI;
using DorneTra;
using RenveVel;

public class SettingView : MonoBehaviour
{

    public AIMode aIMode;

    public InputField idleIntervalInput;

    public InputField idleHeightInput;

    public InputField attackIntervalInput;

    public InputField attackRangeInput;

    public InputField attackPercentInput;

    public InputField attackAngleInput;

    public InputField blockIntervalInput;

    public InputField blockPercentInput;

    public InputField blockChallengeLevel;

    void Start()
    {
        // Format "0" shows the level as a whole number.
        blockChallengeLevel.text = aIMode.AIChallengeLevel.ToString("0");
    }
    /// <summary>
    /// Returns 0 for null or unparsable text, so bad input becomes level 0 instead of throwing.
    /// </summary>
    float StrToFloat(string FloatString)
    {
        if (FloatString != null)
        {
            float result = 0;
            if (float.TryParse(FloatString.ToString(), out result))
            {
                return result;
            }
            else
            {
                return 0;
            }
        }
        else
        {
            return 0;
        }
    }
    void SaveSetting()
    {
        // The cast truncates toward zero: "2.7" gives level 2 and "-1.5" gives -1.
        aIMode.AIChallengeLevel = (int)StrToFloat(blockChallengeLevel.text);
    }
    public void EnterShootScene()
    {
        // Runs first so the level is stored before the window closes and the scene changes.
        SaveSetting();

        DorneTra.WindowUtil.CloseWindow(this.gameObject);
        Singleton<UserDataManager>.Instance.CurrentPattern = BSKGameModel.Classic;
        BSKSceneManager.LoadMainScene();
    }
}
