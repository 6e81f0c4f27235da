/*
 * Writes the saved coins, stars and high score into the top bar texts.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainTopHud : MonoBehaviour
{
	public static MainTopHud Instance = null;

	public Text _strCoin;
	public Text _strStar;
	public Text _strScore;

	void Awake()
	{
		Instance = this;
	}

	public void Init()
	{
		UpdateCoinScoreStar();
	}

	public void UpdateCoin()
	{
		// "n0" groups thousands and shows no decimals, e.g. 12345 becomes 12,345 in cultures that
		// use commas.
		_strCoin.text = SaveGame._this.dataSaveDetail.currentCoin.ToString("n0");
		_strStar.text = SaveGame._this.dataSaveDetail._star.ToString("n0");
	}

	public void UpdateCoinScoreStar()
	{
		UpdateCoin();
		_strScore.text = SaveGame._this.dataSaveDetail.highScore.ToString("n0");
	}

	public void TopHudLateUpdate()
	{
	}
}
