// Game-wide definitions shared by the walking characters.
public class GD {
	// Right first, so a new currentDirection walks right.
	public enum Direction { Right, Left, Up, Down }
}
