using UnityEngine;

namespace UnityStandardAssets.Utility
{
	public class SimpleActivatorMenu : MonoBehaviour
	{
		// An incredibly simple menu which, when given references
		// to gameobjects in the scene
		public GUIText camSwitchButton;
		public GameObject[] objects;

        
		private int m_CurrentActiveObject;


		private void OnEnable()
		{
			// active object starts as first object
			m_CurrentActiveObject = 0;
			// Assumes objects holds at least one entry. The label starts on the first object's
			// name.
			camSwitchButton.text = objects[m_CurrentActiveObject].name;
		}


		public void NextCamera()
		{
			// This is used as the OnClick function to enable one (and only one) of the passed in objects
			// and disable the others, in order to make cameras switch on and off for example.

			// toggle the current active object
			int nextactiveobject = m_CurrentActiveObject + 1 >= objects.Length ? 0 : m_CurrentActiveObject + 1;

			// Wraps past the last index back to 0, so with 3 objects index 2 goes to 0. Exactly
			// one object is left active.
			for (int i=0; i<objects.Length; i++)
			{
				objects[i].SetActive(i == nextactiveobject);
			}
			m_CurrentActiveObject = nextactiveobject;
			camSwitchButton.text = objects[m_CurrentActiveObject].name;
		}
	}
}
