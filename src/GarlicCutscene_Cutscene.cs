using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class GarlicCutscene_Cutscene : ScriptableObject
{
	public TextAsset cutsceneJSONAsset;							// ScriptableObject를 읽어들일 JSON 에셋, 인스펙터에서 지정
	public int cutscene_number;									// 컷씬 고유 번호
	/// <summary>
	/// The controller plays these in list order.
	/// </summary>
	public List<GarlicCutscene_Cut> cuts;						// 컷씬 컷 목록
}
