using UnityEngine;

public class FBController : MonoBehaviour
{
	public static FBController Instance = null;

	public SocialController.StateLogin _stateLogin;

	void Awake()
	{
		Instance = this;
	}
}
