using UnityEngine;

/// <summary>
/// The arena player's shot, on the player's view camera: Space or the middle button shoots through
/// the centre of this view while a round runs. A robot it hits is gone and counts a kill
/// (ArenaControl.score).
/// </summary>
public class ArenaShooter : MonoBehaviour {

	void Update () {
        if (ArenaControl.started && (Input.GetKeyDown(KeyCode.Space) || Input.GetMouseButtonDown(2)))
        {
            Ray ray = GetComponent<Camera>().ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, Mathf.Infinity))
            {
                Robot robot = hit.collider.GetComponent<Robot>();
                if (robot != null)
                {
                    Destroy(robot.gameObject);
                    ArenaControl.score++;
                }
            }
        }
	}
}
