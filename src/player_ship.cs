/*
 * Tracks the ship on the map in two separate records, one for the base dimension and one for the
 * parallel dimension, each holding a position and a destination. The record in use follows the
 * solid current dimension, so every property and move acts on that one only. Update moves the ship
 * toward its destination each frame, and on reaching it Arrive credits quest tasks and starts
 * place quests. Portals switch dimension, or warp instantly to a place for mana or for farm
 * charge.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using SimpleJSON_Ex;

// 배 : 위치, 목적지, 이동, 포탈 (차원 이동, 장소 이동, 농장 포탈)
public class player_ship : MonoBehaviour
{
    // 맵 좌표 / 초
    public const float SPEED_BASE = 1f;

    /// <summary>
    /// A set place whose position differs from this position means the ship is under way.
    /// </summary>
    class info
    {
        public Vector2 position;
        public data_place_element place;

        public void set(Vector2 position, data_place_element place)
        {
            this.position = position;
            this.place = place;
        }
    }

    private info info_base;
    private info info_parallel;

    // 배의 위치는 실제 차원을 따른다 (가짜 기본 차원에서 싸우는 동안에도 배는 그대로)
    info current_info
    {
        get
        {
            // Uses the solid dimension, so a fight in the fake base dimension leaves the parallel
            // ship where it is.
            if (player.ins.dimension.solid_current_dimension == 0)
                return info_base;
            else
                return info_parallel;
        }
    }

    #region Initiate
    void Awake()
    {
        info_base = new info();
        info_parallel = new info();

        Refresher.Save.AddListener(Save);
        Refresher.Load.AddListener(Load);
    }

    public void Save()
    {
        save_info_class(info_base, "base");
        save_info_class(info_parallel, "parallel");
    }

    private void save_info_class(info target, string key)
    {
        player.ins.json["ship"][key]["position"]["x"].AsFloat = target.position.x;
        player.ins.json["ship"][key]["position"]["y"].AsFloat = target.position.y;
        // Saved by full name, the key Load looks up in the place dictionary.
        player.ins.json["ship"][key]["place"] = target.place != null ? target.place.name : string.Empty;
    }

    public void Load()
    {
        // Defaults first, so a missing section or unknown place name leaves the default position
        // with no destination.
        info_base.set(data.ins.setting.default_position, null);
        info_parallel.set(data.ins.setting.default_position, null);

        load_info_class(info_base, "base");
        load_info_class(info_parallel, "parallel");
    }

    private void load_info_class(info target, string key)
    {
        if (player.ins.json["ship"][key]["position"] != null)
        {
            target.position = new Vector2(player.ins.json["ship"][key]["position"]["x"].AsFloat, player.ins.json["ship"][key]["position"]["y"].AsFloat);
        }

        string place_name = player.ins.json["ship"][key]["place"].Value;
        if (!string.IsNullOrEmpty(place_name) && data.ins.place.dic.ContainsKey(place_name))
        {
            target.place = data.ins.place.dic[place_name];
        }
    }
    #endregion

    public void reset_parallel_ship()
    {
        info_parallel.set(data.ins.setting.default_position, null);
    }

    #region Property
    // 목적지 (도착했거나 가는 중)
    public data_place_element place
    {
        get { return current_info.place; }
        private set { current_info.place = value; }
    }

    // 지금 머물러 있는 장소 (이동 중이면 null)
    public data_place_element place_now
    {
        // Null both while travelling and when no destination is set.
        get { return moving ? null : place; }
    }

    public Vector2 position
    {
        get { return current_info.position; }
        private set { current_info.position = value; }
    }

    public bool moving
    {
        // Clearing the destination therefore stops motion as well.
        get { return place != null && position != place_position(place); }
    }

    public float distance
    {
        get { return moving ? Vector2.Distance(position, place_position(place)) : 0f; }
    }

    public float speed
    {
        // Base speed scaled by the speed skill and the godmod factor: a multiplier of 1.5 covers a
        // distance of 6 in 4 seconds.
        get { return SPEED_BASE * player.ins.skill.Get_mult_now(data.ins.skill.speed) * godmod.ins.speed_mult; }
    }

    public bool isStartPos
    {
        get { return position == (Vector2)data.ins.setting.default_position; }
    }

    public bool isHarbor
    {
        get { return place_now != null && place_now.type == data_place.Type.harbor; }
    }

    // 낚시할 수 없는 장소 (항구, 특수, 농장, 기념비)
    public bool isUnFishable
    {
        get
        {
            if (place_now == null)
                return false;

            switch (place_now.type)
            {
                case data_place.Type.harbor:
                case data_place.Type.special:
                case data_place.Type.farm:
                case data_place.Type.monument:
                    return true;
                default:
                    return false;
            }
        }
    }

    // 일반 물고기 말고 얻을 것이 있는 장소 (아니면 이동 도움말)
    public bool isUseful
    {
        get
        {
            var now = place_now;
            if (now == null)
                return false;

            if (now.type == data_place.Type.legend)
                return player.ins.place.place_legend == now;

            if (now.type != data_place.Type.field)
                return false;

            if ((int)now.rank == (int)player.ins.character.rank)
                return true;

            if (player.ins.place.Get_dic(now).charge_isReady)
                return true;

            var place_field = now as data_place_element_field;
            // A field counts when its rank equals the character rank, its charge is ready, or it
            // is a multi-boss field with another boss available.
            return place_field != null && place_field.multiple_boss && place_field.another_avaliable_boss != null;
        }
    }

    public bool isPlace(data_place_element target)
    {
        // Still being under way to the target gives false.
        return target != null && place_now == target;
    }

    // 평행 세계에서 기본 세계의 물고기와 싸우는 동안 : 가짜 기본 차원
    public bool Entered_Fake_Base_Dimension
    {
        get
        {
            if (player.ins.dimension.solid_current_dimension == 0)
                return false;
            if (game.ins == null || game.ins.fish == null || game.ins.fish.fish == null)
                return false;
            // True only in the parallel dimension while the current fish comes from the base
            // dimension.
            return game.ins.fish.fish.appear_dimension == Dimension_Type.Base;
        }
    }

    private double portal_mana_need
    {
        // A fixed share of max mana: max 200 at rate 0.25 costs 50.
        get { return (double)data.ins.currecny.mana.max * (float)data.ins.setting.portal_need_mana_rate; }
    }

    static Vector2 place_position(data_place_element target)
    {
        return (Vector2)target.position;
    }
    #endregion

    #region Move
    void Update()
    {
        if (!player.isLoaded)
            return;

        if (!moving)
            return;

        // MoveTowards never overshoots, so the last step lands on the place position and moving
        // turns false.
        position = Vector2.MoveTowards(position, place_position(place), speed * Time.deltaTime);

        // Checked after the step, so arrival fires once, on the frame the ship reaches the place.
        if (!moving)
            Arrive();
    }

    // 도착
    private void Arrive()
    {
        var now = place_now;
        if (now == null)
            return;

        // Credits one unit to any quest task named after the place, then starts the quests tied to
        // it.
        player.ins.quest.Add_Task(now.name, 1);
        player.ins.quest.Add_Quest_List(data.ins.quest.Get_Place_Quest_List(now));

        Refresher.Place.Invoke();
        Refresher.UI.Invoke();
    }

    public void Set_Place(data_place_element target, bool sfx = true)
    {
        if (target == null)
            return;

        place = target;

        if (sfx)
            sound.ins.Play_Sfx("sfx_pop_neg");

        // A target at the ship's current position arrives at once, since Update would see no
        // movement.
        if (!moving)
            Arrive();

        Refresher.UI.Invoke();
    }

    public void SmartMove(data_place_element target)
    {
        if (target == null)
            return;
        // Choosing the current destination again is skipped, so no sound or second arrival plays.
        if (place == target)
            return;

        Set_Place(target);
    }

    // 멈춤 (장소 해제 : 자동 이동도 이것을 보고 멈춘다)
    public void UnSet_Place()
    {
        // With no place, moving is false, so Update stops and the ship stays where it is.
        place = null;
        Refresher.UI.Invoke();
    }

    // 순간 이동
    private void Warp(data_place_element target)
    {
        place = target;
        // Placing the ship on the target makes moving false, so Arrive treats the warp as an
        // arrival.
        position = place_position(target);
        Arrive();

        if (map.ins != null)
            map.ins.state = map.State.normal;

        sound.ins.Play_Sfx("sfx_fx_skill");
        Refresher.UI.Invoke();
    }
    #endregion

    #region Portal
    // 차원 이동
    public void Portal(int dimension)
    {
        if (dimension == player.ins.dimension.solid_current_dimension)
            return;
        // Leaving base needs the dimension door active; returning to base does not.
        if (dimension != 0 && !player.ins.dimension.dimension_door_active)
            return;

        if (dimension == 0)
            player.ins.dimension.moveto_base_dimension();
        else
            player.ins.dimension.moveto_parallel_dimension();

        sound.ins.Play_Sfx("sfx_fx_skill");
        Refresher.Place.Invoke();
        Refresher.Skin.Invoke();
        Refresher.Initiate.Invoke();
    }

    // 장소로 순간 이동 (마나 소모)
    public void Portal(data_place_element target)
    {
        if (target == null)
            return;

        // Locked places and a base rank below the portal rank are refused before any mana check.
        if (!target.isInteractable || player.ins.character.base_rank < data.ins.setting.portal_rank)
        {
            ui.ins.alert.alert("alert_place_notyet", true);
            return;
        }

        if (isPlace(target))
        {
            ui.ins.alert.alert("alert_place_ishere", true);
            return;
        }

        double need = portal_mana_need;
        if (!player.ins.currency.mana.Can_Use(need))
        {
            ui.ins.alert.alert("alert_no_currency", true);
            return;
        }

        // Mana is spent only after every check passes.
        player.ins.currency.mana.Use(need);
        Warp(target);
    }

    // 농장 포탈
    public void Portal_farm()
    {
        data_place_element farm = player.ins.place.farm.place;

        if (!farm.isInteractable)
        {
            ui.ins.alert.alert("alert_place_notyet", true);
            return;
        }

        if (!player.ins.farm.portal_isReady)
        {
            ui.ins.alert.alert("alert_no_charge", true);
            return;
        }

        // The farm charge is spent before the same warp a place portal uses.
        player.ins.farm.portal_use();
        Warp(farm);
    }
    #endregion
}
