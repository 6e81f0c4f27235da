/*
 * Shows one character model clone at a time in the shop preview.
 */
using UnityEngine;

public class HudCharacter3dModel : MonoBehaviour
{
	public static HudCharacter3dModel _this = null;

	public GameObject[] _listModel;
	public GameObject _light;
	public GameObject _model;

	void Awake()
	{
		_this = this;
	}

	/// <summary>
	/// Any previous clone is destroyed first, so only one clone exists at a time. The new clone of
	/// _listModel[index] becomes a child with its local values kept, and the light is turned on.
	/// </summary>
	public void InitModel(int index)
	{
		DestroyModel();
		_model = Instantiate(_listModel[index]);
		_model.transform.SetParent(transform, false);
		_light.SetActive(true);
	}

	public void OffLight()
	{
		_light.SetActive(false);
	}

	public void DestroyModel()
	{
		// The null check makes repeated calls harmless.
		if (_model != null)
		{
			Destroy(_model);
			_model = null;
		}
	}
}
