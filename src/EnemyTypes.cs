/// <summary>
/// 敵の種類
/// </summary>
public enum EnemyTypes
{
	Pac,
	Wizard
}
