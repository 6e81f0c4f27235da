/// <summary>
/// Coin ObjectPool that registers itself as the static _this on Awake.
/// </summary>
public class CoinPool : ObjectPool
{
	public static CoinPool _this = null;

	void Awake()
	{
		_this = this;
	}
}
