using UnityEngine;

/// <summary> 빌드 설정 (Main.BuildOptions). 테스터 빌드는 TesterMod, 갓모드 빌드는 Godmod </summary>
public class BuildHelper_Asset : ScriptableObject {
	public float Version;
	public bool Godmod;
	/// <summary>
	/// Read by GarlicCreditController: the P key starts the credits only when TesterMod is set.
	/// </summary>
	public bool TesterMod;
}
