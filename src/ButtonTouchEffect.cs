/*
 * Each pointer event pauses the opposite tween before replaying its own, so the two never fight
 * over the target's scale.
 */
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

    private Tweener enterAnimation;
    private Tweener exitAnimation;

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (exitAnimation != null)
        {
            exitAnimation.Pause();
        }
        if (enterAnimation == null)
        {
            // Built lazily with auto-kill off so the same tween can be restarted on every enter.
            enterAnimation = Target.DOScale(EnterScale, AnimationTime).SetAutoKill(false).Pause();
        }
        // Starting from the current scale lets an interrupted exit continue smoothly, for example
        // from halfway between the two scales.
        enterAnimation.ChangeStartValue(Target.localScale);
        enterAnimation.Restart();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (enterAnimation != null)
        {
            enterAnimation.Pause();
        }
        if (exitAnimation == null)
        {
            exitAnimation = Target.DOScale(ExitScale, AnimationTime).SetAutoKill(false).Pause();
        }
        exitAnimation.ChangeStartValue(Target.localScale);
        exitAnimation.Restart();
    }
}
