/*
 * When an object named ball_2D enters this trigger, the star increments the shared collected-star
 * counter, plays a particle effect at its position, plays a sound, sends CollectStar, then hides
 * itself.
 */
using UnityEngine;

public class StarCollision : MonoBehaviour {
	 
	public IntVariable collectStarNum;
	public GameObject ExploreEffect;
	
	void OnTriggerEnter2D(Collider2D other) {
		if (other.name == "ball_2D")
		{
			// 关卡分数增加
			collectStarNum.Value++;
			// 产生粒子效果
			GameObject effect = GameObject.Instantiate(ExploreEffect, this.transform.position,Quaternion.identity);
			effect.GetComponent<ParticleSystem>().Play();
			// 播放音效
            Singleton<SoundController>.Instance.PlayStar();
			BSKCore.Singleton<BSKCore.NotificationController>.Instance.SendNotification(NotificationConst.CollectStar);
			Disappear();
		}
	}
	
	void Disappear(){
        // The object is only deactivated, not destroyed, so references to it stay valid.
        gameObject.SetActive(false);
	}
	
}
