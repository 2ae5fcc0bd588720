/// <summary>
/// The two sides an attack of this boss takes: left or right.
/// </summary>
public enum Boss_039_Attack_Type {
	Attack_Left,
	Attack_Right
}
