/*
 * Fills one level button: the ID becomes the label, and the level's pass state picks the
 * background (the idle color if passed, the active color if not) and the label color. Tapping
 * opens AdventureDialog for this level.
 */
using UnityEngine;
using UnityEngine.UI;
using RenveVel;
using DorneTra;
public class AdventureItemView : MonoBehaviour
{

    private RenveVel.AdventureLevel level;

    [SerializeField]
    private Image Background;

    [SerializeField]
    private Text LevelIndex;

    [SerializeField]
    private Button EnterGame;

    [Space(20)]

    [SerializeField]
    private Sprite NoPassBg;

    [SerializeField]
    private Sprite PassBg;

    [SerializeField]
    private Color NoPassColor;

    [SerializeField]
    private Color PassColor;

    /// <summary>
    /// 加载关卡UI
    /// </summary>
    /// <param name="level"></param>
    public void LoadView(AdventureLevel level)
    {
        this.level = level;
        var levelNode = level.AdventureSetting;
        // Both colors are parsed from strings in the level setting.
        Color idle = ColorUtils.GetColorFromString(levelNode.IdleColor);
        Color active = ColorUtils.GetColorFromString(levelNode.ActiveColor);
        LevelIndex.text = level.AdventureSetting.ID.ToString();
        // Pass state is looked up by level ID each time the view loads.
        bool pass = Singleton<CommonDataManager>.Instance.GetPassPlayAdventureLevel(level.AdventureSetting.ID);
        if (pass)
        {
            Background.color = idle;
            LevelIndex.color = PassColor;
        }
        else
        {
            Background.color = active;
            LevelIndex.color = NoPassColor;
        }
    }


    /// <summary>
    /// 显示Adventure 关卡描述
    /// </summary>
    public void ShowAdventureDialog()
    {
		SoundController.Instance.PlayButtonPress();

        GameObject dialog = WindowUtil.ShowPopUpWindow("AdventureDialog", -1, true);
        AdventureDialog adventureDialog = dialog.GetComponent<AdventureDialog>();
        // ShowDialog must receive the level, since AdventureDialog.EnterGame hands it to
        // AdventureManager.
        adventureDialog.ShowDialog(level);

        AdventureGameRecord gameRecord = GameRecordManager.Instance.TopAdventureGameRecord(level.AdventureSetting.ID);
    }
}
