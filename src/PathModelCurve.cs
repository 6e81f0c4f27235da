/// <summary>
/// Holds only the turn direction enum: none, left or right.
/// </summary>
public class PathModelCurve
{
	public enum enumTypeTurn { None, TurnLeft, TurnRight }
}
