/*
 * Plays a sprite sequence on an Image, moving one sprite forward each time more than mSep seconds
 * have built up, and hides the object after the last sprite. StartAnimation needs at least one
 * sprite, since it shows SpriteList[0] straight away.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
//图片序列帧动画

public class FireworkAnimation : MonoBehaviour
{
    public List<Sprite> SpriteList;
    public float mSep = 0.05f;

    private Image image;
    private float frameDelta;
    private int curFrameIndex;
    private bool isStart;
    public int FrameCount
    {
        get
        {
            return SpriteList == null ? 0 : SpriteList.Count;
        }
    }

    public void StartAnimation()
    {
        if (image == null)
        {
            image = GetComponent<Image>();
        }
        curFrameIndex = 0;
        frameDelta = 0;
        isStart = true;
        image.sprite = SpriteList[0];
        gameObject.transform.rotation = Quaternion.identity;
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Going past the last sprite ends playback by deactivating the object, which also stops Update
    /// until StartAnimation runs again.
    /// </summary>
    private void Show(int frameIndex)
    {
        if (frameIndex >= FrameCount)
        {
            isStart = false;
            gameObject.SetActive(false);
            return;
        }
        image.sprite = SpriteList[frameIndex];
    }

    //每帧更新图片
    void Update()
    {
        // At most one frame advances per Update, so a mSep shorter than the frame time plays no
        // faster than the frame rate.
        frameDelta += Time.deltaTime;
        // frameDelta builds up even while stopped; StartAnimation sets it back to 0, so frame 0
        // shows for a whole interval.
        if (isStart && frameDelta > mSep)
        {
            //进入下一帧动画
            frameDelta = 0;
            curFrameIndex++;
            Show(curFrameIndex);
        }
    }
}
