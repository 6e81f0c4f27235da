/*
 * Singleton that downloads a URL with WWW in a coroutine. On success it gives the Image a sprite
 * of the whole texture with a centred pivot; an error leaves the image unchanged.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class WWWHandler : MonoBehaviour
{
	public static WWWHandler _this = null;

	void Awake()
	{
		_this = this;
	}

	public void LoadUrlToImage(string url, Image image)
	{
		StartCoroutine(LoadImage(url, image));
	}

	IEnumerator LoadImage(string url, Image image)
	{
		WWW www = new WWW(url);
		yield return www;
		if (www.error == null)
		{
			Texture2D texture = www.texture;
			image.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
		}
	}
}
