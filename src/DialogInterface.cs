/*
 * Base for dialog contents: box size, colour and font defaults, plus a description text.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class DialogInterface : MonoBehaviour
{
	[Serializable]
	public class BoxConfig
	{
		/// <summary>
		/// The defaults give a 600 by 400 white box, with button font 30 and description font 28.
		/// </summary>
		public float _with = 600;
		public float _height = 400;
		public Color _color = Color.white;
		public int _fontButton = 30;
		public int _fontDescrip = 28;
	}

	public BoxConfig _boxConfig = new BoxConfig();
	public Text _strDesc;
}
