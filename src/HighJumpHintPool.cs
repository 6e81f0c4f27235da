/// <summary>
/// High-jump hint ObjectPool that registers itself as the static _this.
/// </summary>
public class HighJumpHintPool : ObjectPool
{
	public static HighJumpHintPool _this = null;

	void Awake()
	{
		_this = this;
	}
}
