using UnityEngine;

/// <summary>
/// The box game's shot, on the camera: Space or the middle button shoots through the centre of the
/// view. A box it hits is marked shot (so it does not explode) and removed, scores a point and
/// gives a second of hit reward time.
/// </summary>
public class BoxShooter : MonoBehaviour {

	void Update () {
        if (Input.GetKeyDown(KeyCode.Space) || Input.GetMouseButtonDown(2))
        {
            Ray ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, Mathf.Infinity))
            {
                Box box = hit.collider.GetComponent<Box>();
                if (box != null)
                {
                    box.isShooted = true;
                    Destroy(box.gameObject);
                    GameMgr.Instance.AddScore();
                    //击中奖励时间
                    GameMgr.Instance.AddTime(1);
                }
            }
        }
	}
}
