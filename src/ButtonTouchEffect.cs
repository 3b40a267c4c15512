using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
/// <summary>
/// Scales the target on pointer enter and exit. Each tween is built once and replayed from the
/// target's scale at the time.
/// </summary>
public class ButtonTouchEffect : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField]
    private Transform Target;
    [SerializeField]
    private Vector3 EnterScale;
    [SerializeField]
    private Vector3 ExitScale;
    [SerializeField]
    private float AnimationTime;

    private Tweener enterAnimtion;
    private Tweener exitAnimtion;

    public void OnPointerEnter(PointerEventData eventData)
    {
        // The opposite tween is paused first, so the two tweens never fight over the scale.
        if (exitAnimtion != null)
        {
            exitAnimtion.Pause();
        }
        if (enterAnimtion == null)
        {
            enterAnimtion = Target.DOScale(EnterScale, AnimationTime).SetAutoKill(false).Pause();
        }
        enterAnimtion.ChangeStartValue(Target.localScale);
        enterAnimtion.Restart();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (enterAnimtion != null)
        {
            enterAnimtion.Pause();
        }
        if (exitAnimtion == null)
        {
            exitAnimtion = Target.DOScale(ExitScale, AnimationTime).SetAutoKill(false).Pause();
        }
        exitAnimtion.ChangeStartValue(Target.localScale);
        exitAnimtion.Restart();
    }
}
