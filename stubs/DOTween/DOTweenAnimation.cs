// Stand-in for DOTween Pro's DOTweenAnimation: a component set up on a prefab that builds one tween of its own object (move, rotate, scale or fade) from its fields and plays, pauses or restarts it.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public abstract class ABSAnimationComponent : MonoBehaviour
    {
        public abstract void DOPlay();
        public abstract void DOPause();
        public abstract void DORestart(bool fromHere = false);
    }

    public class DOTweenAnimation : ABSAnimationComponent
    {
        public enum AnimationType { None, LocalMove, Rotate, Scale, Fade }

        public AnimationType animationType;
        public float duration = 1f;
        public float delay;
        public Ease easeType = Ease.OutQuad;
        public int loops = 1;
        public LoopType loopType;
        public bool isRelative;
        public bool autoPlay = true;
        public bool autoKill = true;
        public RotateMode optionalRotationMode;
        public float endValueFloat;
        public Vector3 endValueV3;

        Tween tween;

        void Start()
        {
            if (autoPlay) DOPlay();
        }

        public override void DOPlay()
        {
            // A missing or killed tween is built anew here, whereas DOTween Pro's DOPlay only
            // plays the tweens that still exist.
            if (tween == null || !tween.active) tween = CreateTween();
            else tween.Play();
        }

        public override void DOPause()
        {
            if (tween != null) tween.Pause();
        }

        /// fromHere builds the tween anew from the object's present state.
        public override void DORestart(bool fromHere = false)
        {
            if (tween == null || !tween.active || fromHere)
            {
                if (tween != null) tween.Kill();
                tween = CreateTween();
            }
            else
            {
                tween.Restart();
            }
        }

        Tween CreateTween()
        {
            Tween t;
            // Only these four kinds are built here, while DOTween Pro's component offers more
            // animation types.
            switch (animationType)
            {
                case AnimationType.LocalMove:
                    t = transform.DOLocalMove(endValueV3, duration);
                    break;
                case AnimationType.Rotate:
                    t = transform.DORotate(endValueV3, duration, optionalRotationMode);
                    break;
                case AnimationType.Scale:
                    t = transform.DOScale(endValueV3, duration);
                    break;
                case AnimationType.Fade:
                    Image image = GetComponent<Image>();
                    if (image != null) t = image.DOFade(endValueFloat, duration);
                    else t = GetComponent<Text>().DOFade(endValueFloat, duration);
                    break;
                default:
                    return null;
            }
            return t.SetDelay(delay).SetLoops(loops, loopType).SetEase(easeType).SetRelative(isRelative).SetAutoKill(autoKill);
        }
    }
}
