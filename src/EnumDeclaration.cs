/// <summary>
/// Enumerations for powerups, pointer event kinds, player positions, game modes and teams; each of
/// the last three begins with Unknown at zero.
/// </summary>
public enum PowerupIds
{
	Power = 0,
	Curve = 1,
	Points = 2
}

internal enum PointerEventType
{
	PointerDown,
	PointerUp,
	Click
}

public enum PlayerPosition
{
	Unknown,
	GoalKeeper,
	Wall,
}

public enum ModeIds
{
	Unknown,
	/// <summary>
	/// Target = 1 only restates the value after Unknown, so Wall through Shootout run 2 to 5.
	/// </summary>
	Target = 1,
	Wall,
	Penalty,
	TimeAttack,
	Shootout
}

public enum TeamIds
{
	Unknown,
	Argentina = 1,
	Brazil = 2,
	Chile = 3,
	England = 4,
	France = 5,
	Germany = 6,
	Holand = 7,
	Italy = 8,
	Korea = 9,
	Mexico = 10,
	Russia = 11,
	Spain = 12,
	USA = 13,
};
