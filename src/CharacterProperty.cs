/// <summary>
/// One level's values for the four stats, each with its money field.
/// </summary>
public struct CharacterProperty
{
	public int level;
	public int p_atk;
	public int strMoney;
	public int speed;
	public int dexMoney;
	public int m_atk;
	public int intMoney;
	public int hp;
	public int hpMoney;
}
