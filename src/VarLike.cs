/// <summary>
/// Serializable holder of a single integer state.
/// </summary>
[System.Serializable]
public class VarLike
{
	public int _state;
}
