/*
 * Holds a name string and profile photo bytes in private fields.
 */
using System;
using UnityEngine;

[Serializable]
public class FaceBookFriendData
{
	private string facebookName;
	private byte[] profilePhoto;
}
