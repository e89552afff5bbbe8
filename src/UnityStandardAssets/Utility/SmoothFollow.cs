using UnityEngine;

namespace UnityStandardAssets.Utility
{
	public class SmoothFollow : MonoBehaviour
	{
        // A smooth follow script with interpolation between values to smoothen out
        // the camera, and positiong smooth follow. Simple function to add to a rigidbody car
        // in order to create a better feel for the camera.

		[SerializeField] private Transform target;
		[SerializeField] private float rotationDamping;
		[SerializeField] private float heightDamping;
		[SerializeField] private float distance = 10.0f;
		[SerializeField] private float height = 5.0f;

				
		void Start () 
		{
		}
		

		void LateUpdate () 
		{
			// Early out if we don't have a target
			if (!target)
				return;
			
			var targetRotationAngle = target.eulerAngles.y;
			var targetHeight = target.position.y + height;
			var currentRotationAngle = transform.eulerAngles.y;
			var currentHeight = transform.position.y;
			// Damping times deltaTime is the fraction of the gap closed this frame, so larger
			// damping catches up faster. LerpAngle turns the short way across 0/360.
			currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, targetRotationAngle, rotationDamping * Time.deltaTime);
			currentHeight = Mathf.Lerp (currentHeight, targetHeight, heightDamping*Time.deltaTime);
			
			var currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
			transform.position = target.position;
			// Puts the camera distance units behind the target along the damped yaw, then swaps in
			// the damped height before aiming.
			transform.position -= currentRotation * Vector3.forward * distance;
			transform.position = new Vector3(transform.position.x,currentHeight,transform.position.z);
			transform.LookAt (target);            
		}
	}
}
