using UnityEngine;

public class Firebase_Auth : MonoBehaviour
{
	public static Firebase_Auth Instance = null;

	public SocialController.StateLogin _stateLogin;

	void Awake()
	{
		Instance = this;
	}
}
