/// <summary>
/// Names the four move directions, each equal to one of Player's direction constants.
/// </summary>
public class PlayerConstants
{
	public const int MOVE_UP = Player.D_Top;
	public const int MOVE_DOWN = Player.D_Bottom;
	public const int MOVE_LEFT = Player.D_Left;
	public const int MOVE_RIGHT = Player.D_Right;
}
