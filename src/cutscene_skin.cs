/*
 * Builds the player's customised ship, inventory, skill, turrets, pet and character look for a
 * cutscene from the skins in player.ins. Each frame it then keeps the character, pet and turret
 * anchors attached to the positions the spawned ship exposes. Set_Ship must run first, because the
 * inventory and skill pieces are parented to points on ship_info. If player.ins is null, nothing
 * is built, ship_info stays null and LateUpdate does nothing.
 */
using UnityEngine;

public class cutscene_skin : MonoBehaviour 
{
	prefab_ship ship_info;
	public SkinnedMeshRenderer rod_front;
	public SkinnedMeshRenderer rod_back;
	public SkinnedMeshRenderer body_front;
	public SkinnedMeshRenderer body_back;
	
	public Transform hat_parent;
	public Transform pos_character;
	public Transform pos_pet;
	public Transform[] pos_turrets;
	Vector3 offset_character;
	Vector3 offset_pet;

	public Camera mainCam;

	void Start () 
	{
		// Only the starting x offsets are kept, so y and z come entirely from the ship anchors
		// each frame.
		offset_pet = Vector3.zero;
		offset_pet.x = pos_pet.position.x;
		offset_character = Vector3.zero;
		offset_character.x = pos_character.position.x;

		if (player.ins == null)
		{
			return;
		}

		Set_Ship();
		Set_inven();
		Set_skill();
		Set_character();
		Set_turret();
		Set_pet();
	}

	void Set_Ship()
	{
		data_skin_element skin = player.ins.skin.selected[data_skin.Type.ship];
		GameObject ship = GameObject.Instantiate(skin.prefab);
		// Passing true includes inactive children, so the whole hierarchy moves to layer 11.
		Transform[] transArray = ship.GetComponentsInChildren<Transform>(true);
		ship.layer = 11;
		foreach(Transform result in transArray)
		{
			result.gameObject.layer = 11;
		}
		ship.transform.parent = transform;
		ship.transform.localPosition = Vector3.zero;
		ship_info = ship.GetComponent<prefab_ship>();
	}

	void Set_inven()
	{
		data_skin_element skin = player.ins.skin.selected[data_skin.Type.inven];
		GameObject inven = GameObject.Instantiate(skin.prefab);
		Transform[] transArray = inven.GetComponentsInChildren<Transform>(true);
		inven.layer = 11;
		foreach(Transform result in transArray)
		{
			result.gameObject.layer = 11;
		}
		inven.transform.parent = ship_info.pos_inven; 
		inven.transform.localPosition = Vector3.zero;
	}

	void Set_skill()
	{
		data_skin_element skin = player.ins.skin.selected[data_skin.Type.skill];
		GameObject skill = GameObject.Instantiate(skin.prefab);
		Transform[] transArray = skill.GetComponentsInChildren<Transform>(true);
		skill.layer = 11;
		foreach(Transform result in transArray)
		{
			result.gameObject.layer = 11;
		}
		skill.transform.parent = ship_info.pos_skill;
		skill.transform.localPosition = Vector3.zero;
	}

	void Set_turret()
	{
		int size = player.ins.turret.Length;
		for (int i = 0; i < size; i++)
		{
			// 인덱스를 캐릭터 터렛 타입 열거형과 기류를 맞춤
			data_skin.Type type = data_skin.Type.turret_00;
			// Player turret indexes 0 to 3 map to their own skin types, and any higher index keeps
			// turret_00. pos_turrets needs an entry for every player turret.
			switch (i)
			{
			case 0: type = data_skin.Type.turret_00; break;
			case 1: type = data_skin.Type.turret_01; break;
			case 2: type = data_skin.Type.turret_02; break;
			case 3: type = data_skin.Type.turret_03; break;
			}
			data_skin_element skin = player.ins.skin.selected[type];
			GameObject turret = GameObject.Instantiate(skin.prefab);
			Transform[] transArray = turret.GetComponentsInChildren<Transform>(true);
			turret.layer = 11;
			foreach(Transform result in transArray)
			{
				result.gameObject.layer = 11;
			}
			turret.transform.parent = pos_turrets[i];
			turret.transform.localPosition = Vector3.zero;

			// 보유하지 않은 터렛 비활성화
			turret.GetComponent<prefab_turret>().Anim_activate(player.ins.character.base_rank >= data.ins.setting.turret[i].need_rank);
		}
	}

	void Set_pet()
	{
		// Every renderer under pos_pet, including inactive ones, gets the pet skin material.
		Renderer[] arr = pos_pet.GetComponentsInChildren<Renderer>(true);
		data_skin_element skin = player.ins.skin.selected[data_skin.Type.pet];
		int size = arr.Length;
		for(int i = 0; i < size; i++)
		{
			arr[i].material = skin.material;
		}
	}

	void Set_character()
	{
		data_skin_element rod = player.ins.skin.selected[data_skin.Type.rod];
		rod_front.material = rod.material;
		rod_back.material = rod.material;

		data_skin_element hat = player.ins.skin.selected[data_skin.Type.hat];
		// The hat is only spawned when the skin has a prefab. Only the root layer is set, so the
		// hat's front and back objects are set to layer 11 separately.
		if(hat.prefab != null)
		{
			GameObject obj = GameObject.Instantiate(hat.prefab);
			obj.layer = 11;
			obj.transform.SetParent(hat_parent);
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localEulerAngles = Vector3.zero;
			prefab_hat hat_obj = obj.GetComponent<prefab_hat>();
			hat_obj.Refresh_Side(true);
			hat_obj.front.layer = 11;
			hat_obj.back.layer = 11;
		}

		// Renderer.materials returns a copy, so the slots are edited and then the arrays are
		// assigned back. Slot 1 takes the hair material and slot 2 the body material, with the
		// back body using material_sub.
		Material[] mesh_front = body_front.materials;
		Material[] mesh_back = body_back.materials;

		data_skin_element hair = player.ins.skin.selected[data_skin.Type.hair];
		mesh_front[1] = hair.material;
		mesh_back[1] = hair.material;

		data_skin_element body = player.ins.skin.selected[data_skin.Type.body];
		mesh_front[2] = body.material;
		mesh_back[2] = body.material_sub;

		body_front.materials = mesh_front;
		body_back.materials = mesh_back;
	}

	void LateUpdate () 
	{
		if (ship_info == null)
			return;

		// For example, if the character anchor started at x 2 and the ship's character point is at
		// (5,1,0), the anchor goes to (7,1,0), and the pet follows at the character position plus
		// its own starting x.
		pos_character.position = ship_info.pos_character.transform.position + offset_character;
		pos_pet.position = pos_character.position + offset_pet;

		int size = pos_turrets.Length;
		for (int i = 0; i < size; i++)
		{
			pos_turrets[i].position = ship_info.pos_turret[i].transform.position;
		}

		// The camera background follows the ambient sky colour every frame.
		mainCam.backgroundColor = Ambient_Controller.ins.color_sky;
	}
}
