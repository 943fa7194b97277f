/// <summary>
/// The damage carried by a TakeDamage message.
/// </summary>
public class Attack {

	public int damage;
}
