// 다음 스크립트 출력 조건
public enum GarlicNextScriptConditionType
{
	AnyKeyDown,			// 아무 키나 입력
	ScriptFinished,		// 스크립트 출력이 끝나면 바로
	/// <summary>
	/// Waits until something else calls PrintNextScript.
	/// </summary>
	WaitForEvent		// 이벤트가 PrintNextScript를 부를 때까지
}
