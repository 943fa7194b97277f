/// <summary>
/// The side a bullet was fired by.
/// </summary>
public enum Faction {
	Player,
	Enemy
}
