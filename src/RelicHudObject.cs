/*
 * Holds relic textures and hides all of them when Init runs.
 */
using UnityEngine;

public class RelicHudObject : MonoBehaviour
{
	public static RelicHudObject _this = null;

	public GameObject[] _listTexture;

	void Awake()
	{
		_this = this;
	}

	public void Init()
	{
		SetOffAllTexture();
	}

	public void SetOffAllTexture()
	{
		for (int i = 0; i < _listTexture.Length; i++)
		{
			_listTexture[i].SetActive(false);
		}
	}
}
