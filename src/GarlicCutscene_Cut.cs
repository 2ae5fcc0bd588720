using UnityEngine;

[System.Serializable]
public class GarlicCutscene_Cut
{
	public int cutIndex;						// 컷씬 컷 순번
	public string script_code;					// 출력할 문자열
	public string portraitName;					// 출력할 초상 이름
	public Sprite portraitSprite;				// 출력할 초상화 스프라이트
	/// <summary>
	/// Multiplies the controller's letters-per-second rate and must be above zero.
	/// </summary>
	public float scriptSpeed;					// 스크립트 출력 속도(기본값 1f, 빠르게 하려면 단위 올릴 것)

	public GarlicNextScriptConditionType printNextScriptCondition;	// 다음 스크립트 전환 조건
	public bool resume_animator;				// 컷씬 애니메이터 재개 여부

	public UnityEngine.Events.UnityEvent eventBeforeScript;
	public UnityEngine.Events.UnityEvent eventAfterScript;			// 스크립트 출력 후 발생시킬 Unity 이벤트 인스펙터상에서 바로 작성 가능함

	public GarlicCutscene_Cut()
	{
		cutIndex = -1;
		script_code = string.Empty;
		portraitName = string.Empty;
		// New cuts wait for a tap or click by default.
		printNextScriptCondition = GarlicNextScriptConditionType.AnyKeyDown;
		eventBeforeScript = null;
		eventAfterScript = null;
		scriptSpeed = 1f;
	}

	public string script
	{
		get
		{
			// The controller resolves script_code through its own adapter and does not use this
			// property.
			return stringFormat.get_language(script_code);
		}
	}
}
