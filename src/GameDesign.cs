/*
 * Loads the game's design tables at Awake. Each of the five JSON files under Resources/Design is
 * parsed by JsonUtility into a typed tree. Each tree holds sheets, and each sheet holds an array
 * of rows. Other code reads a row by its index through Instance, for example DialogSellectRun
 * looks up a world name by the saved world index.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;

public class GameDesign : MonoBehaviour
{
	public static GameDesign Instance = null;

	public FileSkyDance_Shop _FileSkyDance_Shop;
	public FileSkyDance_Pets _FileSkyDance_Pets;
	public FileSkyDance_World _FileSkyDance_World;
	public FileSkyDance_Character _FileSkyDance_Character;
	public FileSkyDance_Challenges _FileSkyDance_Challenges;

	/// <summary>
	/// A sheet is an array of rows plus totalData. CountData copies the row count into totalData
	/// and is marked to run after deserialization.
	/// </summary>
	[Serializable]
	public class Sheet<T>
	{
		public int totalData;
		public T[] _propertyDetail;

		[OnDeserialized]
		void CountData(StreamingContext context)
		{
			totalData = _propertyDetail.Length;
		}
	}

	[Serializable]
	public class PriceDetail
	{
		public int coin_price;
	}

	/// <summary>
	/// The shop file holds six sheets. The IAP rows carry store ids and the coin and star amounts;
	/// the other five rows inherit a single coin_price from PriceDetail.
	/// </summary>
	[Serializable]
	public class FileSkyDance_Shop
	{
		public SheetIAP _SheetIAP;
		public SheetSingle_Use _SheetSingle_Use;
		public SheetCoin_Magnet _SheetCoin_Magnet;
		public SheetStar_Magnet _SheetStar_Magnet;
		public SheetTimeshift _SheetTimeshift;
		public SheetHead_Start _SheetHead_Start;

		[Serializable]
		public class SheetIAP : Sheet<SheetIAP.PropertyDetail>
		{
			[Serializable]
			public class PropertyDetail
			{
				public string Store_ID;
				public string Apple_ID;
				public string Google_ID;
				public int Product_Type;
				public int coin;
				public int star;
			}
		}

		[Serializable]
		public class SheetSingle_Use : Sheet<SheetSingle_Use.PropertyDetail> { public class PropertyDetail : PriceDetail { } }
		[Serializable]
		public class SheetCoin_Magnet : Sheet<SheetCoin_Magnet.PropertyDetail> { public class PropertyDetail : PriceDetail { } }
		[Serializable]
		public class SheetStar_Magnet : Sheet<SheetStar_Magnet.PropertyDetail> { public class PropertyDetail : PriceDetail { } }
		[Serializable]
		public class SheetTimeshift : Sheet<SheetTimeshift.PropertyDetail> { public class PropertyDetail : PriceDetail { } }
		[Serializable]
		public class SheetHead_Start : Sheet<SheetHead_Start.PropertyDetail> { public class PropertyDetail : PriceDetail { } }
	}

	[Serializable]
	public class FileSkyDance_Pets
	{
		public SheetPets _SheetPets;

		[Serializable]
		public class SheetPets : Sheet<SheetPets.PropertyDetail>
		{
			[Serializable]
			public class PropertyDetail
			{
				public string name;
				public int star;
			}
		}
	}

	[Serializable]
	public class FileSkyDance_World
	{
		public SheetWorld _SheetWorld;

		[Serializable]
		public class SheetWorld : Sheet<SheetWorld.PropertyDetail>
		{
			[Serializable]
			public class PropertyDetail
			{
				public string name;
				public int star;
			}
		}
	}

	/// <summary>
	/// Each character row holds a name, a type, and coin and star prices.
	/// </summary>
	[Serializable]
	public class FileSkyDance_Character
	{
		public SheetCharacter _SheetCharacter;

		[Serializable]
		public class SheetCharacter : Sheet<SheetCharacter.PropertyDetail>
		{
			[Serializable]
			public class PropertyDetail
			{
				public string name;
				public int type;
				public int coin_price;
				public int star_price;
			}
		}
	}

	/// <summary>
	/// Achievement rows pair an Android quest id with an iOS type and value.
	/// </summary>
	[Serializable]
	public class FileSkyDance_Challenges
	{
		public Sheetachievements _Sheetachievements;
		public Sheetquest_achievement_type _Sheetquest_achievement_type;

		[Serializable]
		public class Sheetachievements : Sheet<Sheetachievements.PropertyDetail>
		{
			[Serializable]
			public class PropertyDetail
			{
				public string quest_android_id;
				public string quest_ios_type;
				public float quest_ios_value;
			}
		}

		[Serializable]
		public class Sheetquest_achievement_type : Sheet<Sheetquest_achievement_type.PropertyDetail>
		{
			[Serializable]
			public class PropertyDetail
			{
				public string quest_id;
			}
		}
	}

	/// <summary>
	/// Instance is assigned before the files are parsed.
	/// </summary>
	void Awake()
	{
		Instance = this;
		_FileSkyDance_Shop = Load<FileSkyDance_Shop>("FileSkyDance_Shop");
		_FileSkyDance_Pets = Load<FileSkyDance_Pets>("FileSkyDance_Pets");
		_FileSkyDance_World = Load<FileSkyDance_World>("FileSkyDance_World");
		_FileSkyDance_Character = Load<FileSkyDance_Character>("FileSkyDance_Character");
		_FileSkyDance_Challenges = Load<FileSkyDance_Challenges>("FileSkyDance_Challenges");
	}

	/// <summary>
	/// Loads the text asset from "Design/" + file, for example Resources/Design/FileSkyDance_World,
	/// and parses its JSON into T; field names must match the JSON keys. A missing asset makes
	/// .text throw, which stops the rest of Awake.
	/// </summary>
	static T Load<T>(string file)
	{
		return JsonUtility.FromJson<T>(Resources.Load<TextAsset>("Design/" + file).text);
	}
}
