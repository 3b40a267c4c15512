/*
 * Keeps one star object under this object: Start loads the Star prefab and creates the first star,
 * and each GenerateStar notification hides, re-parents, repositions and reactivates that same
 * instance. GameOverSuccess stops further creation and hides the current star.
 */
using UnityEngine;

public class StarController : MonoBehaviour {
	
	public GameObject StarPrefab;
	GameObject star;

    bool isCreating;
	void Start () 
	{
        isCreating = true;
		// Any prefab assigned in the Inspector is replaced by the Resources one.
		StarPrefab = Resources.Load("Prefabs/Star") as GameObject;//from the resource folder
	CreateStar();
	}
	
	void OnEnable()
	{
		BSKCore.Singleton<BSKCore.NotificationController>.Instance.AddNotificationListener(NotificationConst.GenerateStar, CreateStar);
        BSKCore.Singleton<BSKCore.NotificationController>.Instance.AddNotificationListener(NotificationConst.GameOverSuccess, StopCreating);
	}
	
	void OnDisable()
	{
		BSKCore.Singleton<BSKCore.NotificationController>.Instance.RemoveEventListener(NotificationConst.GenerateStar, CreateStar);
		BSKCore.Singleton<BSKCore.NotificationController>.Instance.RemoveEventListener(NotificationConst.GameOverSuccess, StopCreating);
	}
	
	
	Vector3 RandomStarPosition()
	{
        // The integer overload excludes the maximum, so x falls in -150..149 and y in -460..319.
        Vector3 pos = new Vector3(Random.Range(-150, 150), Random.Range(-460, 320), 0.0f);
		return pos;
	}
    void StopCreating(BSKCore.Notification notification)
    {
        isCreating = false;
        if (star != null)
        {
            star.SetActive(false);
        }
    }
    void CreateStar(BSKCore.Notification notification = null)
	{
        if (GetComponentInChildren<StarCollision>() && (star != null))
        {
            star.SetActive(false);
        }
        // After StopCreating, calls still hide the star but never show or move it.
        if (!isCreating)
        {
            return;
        }
        // Instantiated once and reused afterwards.
        if (star == null)
        {
            star = GameObject.Instantiate(StarPrefab, RandomStarPosition(),
                                              Quaternion.identity);
            star.AddComponent<SelfHide>();
        }

         
        star.transform.SetParent(this.gameObject.transform);
        star.transform.localPosition = RandomStarPosition();
        star.transform.localScale = new Vector3(1f, 1f, 1f);
        star.GetComponent<RectTransform>().localPosition = RandomStarPosition();

        star.gameObject.SetActive(true);
		
	}
	
	
}
