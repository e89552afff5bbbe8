/*
 * Shows a reload indicator, a filling image and a child label, when the bullet count reaches zero.
 * A coroutine then refills PlayerManager's bullets one per physics step, clears the reload flag
 * and hides the indicator again.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ReloadUI : MonoBehaviour {

	private Image image;
	private GameObject text;

	void Awake ()
	{
		image = transform.GetComponent<Image>();
		text = transform.GetChild(0).gameObject;
		InitImage(true);
	}

	void OnEnable ()
	{
		PlayerManager.BulletCountChange += PlayerManager_BulletCountChange;
	}

	void OnDisable ()
	{
		PlayerManager.BulletCountChange -= PlayerManager_BulletCountChange;
	}

	void PlayerManager_BulletCountChange (int value)
	{
		if (value == 0) {
			InitImage(false);
			StartCoroutine(AddBullet());
		}
	}

	IEnumerator AddBullet()
	{
		for (int i = 0; i <= PlayerManager.MaxBulletCount; i++)
		{
			// Each physics step adds 1/MaxBulletCount of fill and one bullet, so the image fills
			// in step with the refill.
			image.fillAmount += 1f / PlayerManager.MaxBulletCount;
			PlayerManager.Instance.BulletCount++;
			yield return new WaitForFixedUpdate();
		}
		PlayerManager.Reloading = false;
		// Mouse button 2 is the middle button; if it is held when the reload ends, PlayerManager's
		// PlayAudio coroutine is started.
		if (Input.GetMouseButton(2))
		{
			PlayerManager.Instance.StartCoroutine(PlayerManager.Instance.PlayAudio());
		}
		InitImage(true);
	}

	void InitImage (bool reloadend)
	{
		if (reloadend) {
			image.fillAmount = 0f;
			image.enabled = false;
			text.SetActive(false);
		} else {
			image.enabled = true;
			text.SetActive(true);
		}
	}
}
