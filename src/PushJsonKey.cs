/*
 * Key names that pushDownload checks for and reads from the push config.
 */
using UnityEngine;

public class PushJsonKey : MonoBehaviour {
	public static string DATA = "data";
	public static string MSGCONTENTURL = "msgContentUrl";
	public static string MSGPICTUREURL = "msgPictureUrl";
}
