using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

//플레이어 설정 정보 (광고 제거, 갓모드 사용 흔적, 구글 계정, 공유 보상)
public class player_setting : MonoBehaviour {

	//변수
	public ObscuredBool removeAd;
	public ObscuredBool godmod;
	public ObscuredString gpgs_id = string.Empty;
	public bool reward_twitter;
	public bool reward_facebook;

	//시작
	void Awake() {
		//등록
		Refresher.Save.AddListener(Save);
		Refresher.Load.AddListener(Load);
	}

	//불러오기
	public void Load() {
		removeAd = false;
		if(player.ins.json["setting"]["removeAd"] != null) removeAd = player.ins.json["setting"]["removeAd"].AsBool;
		godmod = false;
		if(player.ins.json["setting"]["godmod"] != null) godmod = player.ins.json["setting"]["godmod"].AsBool;
		gpgs_id = string.Empty;
		if(player.ins.json["setting"]["gpgs_id"] != null) gpgs_id = player.ins.json["setting"]["gpgs_id"].Value;
		reward_twitter = false;
		if(player.ins.json["setting"]["reward_twitter"] != null) reward_twitter = player.ins.json["setting"]["reward_twitter"].AsBool;
		reward_facebook = false;
		if(player.ins.json["setting"]["reward_facebook"] != null) reward_facebook = player.ins.json["setting"]["reward_facebook"].AsBool;

		//배너
		Set_Admob();
	}

	//저장하기
	public void Save() {
		// Writes into the existing setting node without clearing it, so other keys there, such as
		// starter_rewarded set by player_refiner, are kept.
		player.ins.json["setting"]["removeAd"].AsBool = removeAd;
		player.ins.json["setting"]["godmod"].AsBool = godmod;
		player.ins.json["setting"]["gpgs_id"] = gpgs_id.ToString();
		player.ins.json["setting"]["reward_twitter"].AsBool = reward_twitter;
		player.ins.json["setting"]["reward_facebook"].AsBool = reward_facebook;
	}

	//--------------------------------------------------
	//구글 계정

	//구글 계정 확인 : 처음이면 이 계정으로 묶고, 아니면 같은 계정인지
	public bool Check_GPGS_id(string id) {
		// An empty incoming id always fails and never binds the account.
		if(string.IsNullOrEmpty(id)) return false;

		if(string.IsNullOrEmpty(gpgs_id)) {
			gpgs_id = id;
			return true;
		}

		// The cast makes this a plain string comparison, which is exact and case-sensitive.
		return (string)gpgs_id == id;
	}

	//--------------------------------------------------
	//광고

	//배너 : 광고 제거 여부에 따라
	public void Set_Admob() {
		if(removeAd) addon.ins.admob.Hide();
		else addon.ins.admob.Show();
	}

	//광고 제거
	public void Set_RemoveAD() {
		// The flag is set before Set_Admob so the banner hides at once.
		removeAd = true;
		Set_Admob();
		Refresher.UI.Invoke();
	}

	//--------------------------------------------------
	//갓모드

	//갓모드 사용 흔적 (클라우드 저장 막음)
	public void Set_Godmod() {
		// This class only ever sets it true; Load restores it from the save.
		godmod = true;
	}
}
