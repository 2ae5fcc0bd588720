/*
 * Keeps the whole player save as one JSON document stored in encrypted prefs, and runs loading and
 * saving through the Refresher events. On load, the stored string is migrated by player_refiner
 * and checked against the build version. Each listener of Refresher.Load then fills its part from
 * player.ins.json. On save, the document is rebuilt from empty, so only what the Refresher.Save
 * listeners write back is stored. player_character and player_craft are two such listeners: one
 * keeps separate base and parallel progress, the other keeps per-element crafting stages and the
 * items collected for each.
 */
using System;
using System.Linq;
using UnityEngine;

using CodeStage.AntiCheat.ObscuredTypes;
using SimpleJSON_Ex;

using Kino;
using System.Collections.Generic;

/// <summary>
/// Scene-wide hub whose fields give the per-system components a shared place to reach each other
/// and the save document through player.ins.
/// </summary>
public class player : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; any later instance removes its own component, so this
    /// reference stays on the first.
    /// </summary>
    public static player ins;
	
	public player_dimension dimension;
	public player_time time;
	public player_character character; 
	public player_pet pet;
	public player_inven inven;
	public player_ship ship;
	public player_turret[] turret;
	public player_skin skin;
	public player_skill skill;
	public player_currency currency;
	public player_place place;
	public player_fish fish;
	public player_record record;
	public player_setting setting;
	public player_mastery mastery;
	public player_relic relic;
	public player_enhance enhance;
	public player_quest quest;
	public player_quest_group quest_group;
	public player_www www;
	public player_iap iap;
	public player_mail mail;
	public player_hidden hidden;
	public player_farm farm;
	public player_craft craft;
	public player_cutscene cutscene;

	public player_status status = new player_status();
	/// <summary>
	/// Working save document, rebuilt on every Save and replaced on every Load; listeners must
	/// reach it only through player.ins.json, never by a kept reference, because the object itself
	/// is swapped.
	/// </summary>
	public SimpleJSON_Ex.JSONNode json = new JSONClass();

	/// <summary>
	/// When set, Save returns early and the stored data is left as it was.
	/// </summary>
	public ObscuredBool isCheated;
	bool isNewerSave;	// the stored save is from a newer version: it is kept, and nothing is saved over it

    /// <summary>
    /// Claims the singleton first, then sets keys for each obscured type and for ObscuredPrefs.
    /// </summary>
    void Awake()
    {
        Awake_Ins();
		// ObscuredPrefs reads stored values with its CryptoKey, so saves written under one key are
		// not readable through this code under another.
		ObscuredInt.SetNewCryptoKey(1568);
		ObscuredFloat.SetNewCryptoKey(37872);
		ObscuredBool.SetNewCryptoKey(127);
		ObscuredDouble.SetNewCryptoKey(4564282844865544);
		ObscuredVector2.SetNewCryptoKey(848264826);
        ObscuredString.SetNewCryptoKey("CRYPTO_KEY_PLACEHOLDER");
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.CryptoKey = "CRYPTO_KEY_PLACEHOLDER";
    }

	#region Save & Load
	/// <summary>
	/// Both pausing and resuming call Save, because the pause flag is ignored.
	/// </summary>
	void OnApplicationQuit() { Save(); }
	void OnApplicationPause(bool pause) { Save(); }

	/// <summary>
	/// Destroy(this) removes only this component, not its GameObject.
	/// </summary>
	private void Awake_Ins()
	{
		if(ins == null)
			ins = this;
		else
			Destroy(this);
	}
	
	
	/// <summary>
	/// Tester builds read and write under their own key, so tester progress and normal progress
	/// never share storage.
	/// </summary>
	private string player_data
	{
		get {
			if(Main.ins.BuildOptions.TesterMod)
				return "player_data_tester";
			else
				return "player_data";
		}
	}

	/// <summary>
	/// Skipped before the first Load, when the stored save came from a newer build, or when
	/// cheating was flagged, so none of these states can overwrite the stored string.
	/// </summary>
	public void Save() {
		if(! isLoaded || isNewerSave)
			return;
        if(isCheated)
            return;

		// Starting from an empty document means sections that no listener writes are dropped from
		// the save.
		json = new JSONClass();
		Refresher.Save.Invoke();
        // Written after the listeners so no listener can overwrite it; player_refiner compares
        // this value on the next Load.
        json["version"].AsFloat = Main.ins.BuildOptions.Version;
		json["savetime"] = DateTime.Now.ToString();
		ObscuredPrefs.SetString( player_data , json.ToString() );
		ObscuredPrefs.Save();
	}

	/// <summary>
	/// Static, so it stays true across scene reloads once any Load has finished.
	/// </summary>
	public static bool isLoaded
	{
		get; protected set;
	}

	/// <summary>
	/// Order matters: data is read and migrated, listeners load their state, the loaded flag is
	/// set, and only then do the UI, Skin and Initiate listeners run against the loaded state.
	/// </summary>
	public void Load() {
		json = new JSONClass();
		isNewerSave = false;

		var saved_data = ObscuredPrefs.GetString(player_data);
        if(!string.IsNullOrEmpty(saved_data))
        {
            // An empty or missing string skips this step, so every listener loads from an empty
            // document and falls back to its defaults.
            json = player_refiner.Refine(saved_data);


            // A newer save is not parsed further; the game runs on defaults and isNewerSave blocks
            // Save so the stored string is not replaced.
            if(json["version"].AsFloat > Main.ins.BuildOptions.Version)
            {
                json = new JSONClass();
                isNewerSave = true;
                ui.ins.alert.alert("alert_version_error", true);
            }
        }


		Refresher.Load.Invoke();
		// Set only after the Load listeners ran, so a pause or quit during loading cannot save a
		// half-filled document.
		isLoaded = true;

		Refresher.UI.Invoke();
		Refresher.Skin.Invoke();
		Refresher.Initiate.Invoke();

		// Reads base_rank, not rank, so this follows base progress whatever dimension is active.
		if(ins.character.base_rank >= 2)
			addon.ins.igaworks.Popup();
	}

	/// <summary>
	/// Deletes both the normal and the tester keys whatever the build mode, then reloads from
	/// nothing, so every listener returns to its defaults.
	/// </summary>
	public void Reset()
	{
		ObscuredPrefs.DeleteKey("player_data");
		ObscuredPrefs.DeleteKey("player_data_tester");
		ObscuredPrefs.Save();


        Load();
		game.ins.Start_Game(false);
	}

    /// <summary>
    /// Stores the given text under the current key and then runs it through the normal Load path,
    /// so it gets the same migration and version check as a local save.
    /// </summary>
    public void LoadCloud(string data)
    {
        ObscuredPrefs.SetString(player_data, data);
        ObscuredPrefs.Save();

        Load();
        game.ins.Start_Game(false);
    }
	#endregion
}


    #region Character
    /// <summary>
    /// Holds two progress records, base and parallel; the rank, lv, rod_lv and exp properties read
    /// and write whichever one the current dimension selects.
    /// </summary>
    public class player_character : MonoBehaviour
    {
        public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt rank
        {
            get { return current_info.rank; }
            protected set { current_info.rank = value; }
        }
        public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt lv
        {
            get { return current_info.lv; }
            set { current_info.lv = value; }
        }
        public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt rod_lv
        {
            get { return current_info.rod_lv; }
            set { current_info.rod_lv = value; }
        }
        public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat exp
        {
            get { return current_info.exp; }
            protected set { current_info.exp = value; }
        }


        /// <summary>
        /// The base_ and parallel_ getters read one fixed record, whatever dimension is active.
        /// </summary>
        public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt base_rank
        {
            get { return info_base.rank; }
        }
        public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt base_lv
        {
            get { return info_base.lv; }
        }
        public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt base_rod_lv
        {
            get { return info_base.rod_lv; }
        }
        public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat base_exp
        {
            get { return info_base.exp; }
        }

        public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt parallel_rank
        {
            get { return info_parallel.rank; }
        }
        public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt parallel_lv
        {
            get { return info_parallel.lv; }
        }
        public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt parallel_rod_lv
        {
            get { return info_parallel.rod_lv; }
        }
        public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat parallel_exp
        {
            get { return info_parallel.exp; }
        }

        private info info_base;
        private info info_parallel;

        class info
        {
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt rank;
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt lv;
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt rod_lv;
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat exp;

            public void set(int rank, int lv, int rod_lv, float exp)
            {
                this.rank = rank;
                this.lv = lv;
                this.rod_lv = rod_lv;
                this.exp = exp;
            }
        }

        /// <summary>
        /// The Base and Fake_Base states use the base record; every other state uses the parallel
        /// one.
        /// </summary>
        info current_info
        {
            get
            {
                if (player.ins.dimension.dimension_state == player_dimension.Dimension_State.Base || player.ins.dimension.dimension_state == player_dimension.Dimension_State.Fake_Base)
                    return info_base;
                else
                    return info_parallel;
            }
        }


        #region Initiate
        /// <summary>
        /// Both records are created here, before any Refresher.Load call, so Load can call set on
        /// them without a null check.
        /// </summary>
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

        /// <summary>
        /// Writes under character/&lt;key&gt;/..., which is the layout the refiner builds from
        /// older flat saves.
        /// </summary>
        private void save_info_class(info target, string key)
        {
            player.ins.json["character"][key]["rank"].AsInt = (int)target.rank;
            player.ins.json["character"][key]["lv"].AsInt = (int)target.lv;
            player.ins.json["character"][key]["rod_lv"].AsInt = (int)target.rod_lv;
            player.ins.json["character"][key]["exp"].AsFloat = (float)target.exp;
        }

		/// <summary>
		/// Defaults go in first (rank 0, level 1, rod level 1, exp 0), and stored values then
		/// replace them field by field; a save with no parallel section leaves that record at these
		/// defaults.
		/// </summary>
		public void Load()
		{
            info_base.set(rank: 0, lv: 1, rod_lv: 1, exp: 0);
            info_parallel.set(rank: 0, lv: 1, rod_lv: 1, exp: 0);

            load_info_class(info_base, "base");
            load_info_class(info_parallel, "parallel");
		}

        /// <summary>
        /// A field missing from the JSON keeps the value it already had, so only the keys that are
        /// present override the defaults.
        /// </summary>
        private void load_info_class(info target, string key)
        {
            if (player.ins.json["character"][key]["rank"] != null)
                target.rank = player.ins.json["character"][key]["rank"].AsInt;

            if (player.ins.json["character"][key]["lv"] != null)
                target.lv = player.ins.json["character"][key]["lv"].AsInt;

            if (player.ins.json["character"][key]["rod_lv"] != null)
                target.rod_lv = player.ins.json["character"][key]["rod_lv"].AsInt;

            if (player.ins.json["character"][key]["exp"] != null)
                target.exp = player.ins.json["character"][key]["exp"].AsFloat;
        }
		#endregion

        public void reset_parallel_character()
        {
            info_parallel.set(rank: 0, lv: 1, rod_lv: 1, exp: 0);
        }
        


        #region DPS
        /// <summary>
        /// Character damage plus rod damage, both taken at the active record's level.
        /// </summary>
        public double dps_total
        {
            get { return dps_character + dps_rod(lv, rod_lv); }
        }

        public double dps_character
        {
            get {return data.ins.setting.Get_dps_base(lv) * player.ins.status.dps_mult; }
        }

        /// <summary>
        /// Builds on the same level base as dps_character, then also multiplies by the rod factor,
        /// the pet multiplier and one plus the pet-skin bonus sum.
        /// </summary>
        public double dps_rod(int lv, int rodLv)
        {
			return data.ins.setting.Get_dps_base(lv) * dps_rod_mult(rodLv) * player.ins.status.dps_mult * player.ins.pet.dps_mult * (1 + player.ins.skin.Get_Stat(data_skin.Type.pet).multSum);
        }
        #endregion

        /// <summary>
        /// Linear in rod level. For example, with a rod_dps_mult of 0.5, rod level 10 and an
        /// enhance stat of 0.2, this gives 0.5 × 10 × 1.2 = 6.
        /// </summary>
        public float dps_rod_mult(int rodLv)
        {
            return data.ins.setting.rod_dps_mult * rodLv * (1 + player.ins.enhance.Get_stat_now("enhance_rod"));
        }

		/// <summary>
		/// Grows 0.5% per level: level 0 needs 4.8, and level 100 needs about 4.8 × 1.647 ≈ 7.9.
		/// </summary>
		public float exp_need
		{
			get {return 4.8f * Mathf.Pow(1.005f, lv);}
		}

        /// <summary>
        /// Makes the same two checks as rod_Upgrade, enough gold and below the level cap, but shows
        /// no alerts.
        /// </summary>
        public bool rod_canUpgrade
        {
            get {
                if(!player.ins.currency.Get_dic("cur_gold").Can_Use(data.ins.setting.rod_gold_need(rod_lv)))
                    return false;
                if(rod_lv >= player.ins.status.overLv_max_now())
                    return false;

				return true;
            }
        }
        #region Public
		/// <summary>
		/// The input is scaled by the overlevel penalty before being added to the current exp.
		/// </summary>
		public void Add_Exp(float exp_input)
		{
			MyDebug.Log(player.ins.status.exp_overLv_penalty);

			float temp_exp = exp + exp_input * player.ins.status.exp_overLv_penalty;
			
			// A negative total falls back to the raw, unscaled input.
			if(temp_exp < 0)	//overflow
				temp_exp = exp_input;

			// exp_need reads lv each time, so every pass uses the new level's cost. The test is
			// strictly greater, so exp equal to the need does not level. For example, at level 0
			// with 4 exp, an input of 2 and a penalty of 1 gives 6, which becomes level 1 with 1.2
			// left over (the need at level 1 is 4.824).
			while(temp_exp > exp_need)
			{
				temp_exp -= exp_need;
				Add_Lv();
				
				// The cap is checked only after a level has been added; on reaching it, any
				// leftover exp is discarded.
				if(lv >= player.ins.status.overLv_max_now())
				{
					temp_exp = 0;
					break;
				}
			}
			exp = temp_exp;
		}

		/// <summary>
		/// The cost is taken at the current rod level, before the increment, and gold is spent
		/// before the level rises.
		/// </summary>
		public void rod_Upgrade()
		{
            if(rod_lv >= player.ins.status.overLv_max_now())
            {
           		ui.ins.alert.alert("alert_lvMax", true);
                return;
            }
            if(!player.ins.currency.Get_dic("cur_gold").Can_Use(data.ins.setting.rod_gold_need(rod_lv)))
            {
            	ui.ins.alert.alert("alert_no_gold", true);
                return;
            }

            player.ins.currency.Get_dic("cur_gold").Use(data.ins.setting.rod_gold_need(rod_lv));
			rod_lv++;

            anim.ins.character.particle_lvUp.Play();
            sound.ins.Play_Sfx("sfx_fx_upgrade");
            Refresher.UI.Invoke();
		}

		/// <summary>
		/// Only logs the name of the selected skin; nothing else changes here.
		/// </summary>
		public void Set_Skin_hat()
		{
			MyDebug.print(player.ins.skin.selected[data_skin.Type.hat].name);
		}

		public void Set_Skin_rod()
		{
			MyDebug.print(player.ins.skin.selected[data_skin.Type.rod].name);
		}


		/// <summary>
		/// Returns without effect at MAX_RANK. The rank rises on the active record only.
		/// </summary>
		public void Add_Rank()
		{
			if(rank >= data_setting.MAX_RANK)
				return;
			
			rank++;

			// The quest list is read after the increment, so the quests added are those of the new
			// rank.
			player.ins.quest.Add_Quest_List(data.ins.quest.Get_Current_Rank_Quest_List());

            // Reaching parallel rank 40 outside the base dimension shows the parallel popup and
            // clears the dimension in place of the usual rank-up popups.
            if (!player.ins.dimension.is_base_dimension() && player.ins.character.parallel_rank >= 40)
            {
                ui.ins.popup.Add_parallel(player.ins.dimension.current_dimension_difficulty);
                player.ins.dimension.clear_dimension();
            }
            else
            {
                ui.ins.popup.Add_Rankup_Tutorial(rank);

                if (addon.ins.setting.popup == addon_setting.PopupType.all || addon.ins.setting.popup == addon_setting.PopupType.half)
                {
                    ui.ins.popup.Add_Rank(rank);
                }
            }
            player.ins.hidden.Set_elements();
            
            Refresher.Skin.Invoke();

            // The reward window is refreshed and the interstitial is shown only in the base
            // dimension.
            if (player.ins.dimension.is_base_dimension())
            {
                if (ui_win_rewards_rank.ins != null)
                    ui_win_rewards_rank.ins.Refresh_Target_UI((int)rank);

                addon.ins.admob_interstitial.ShowInterstitial();
            }
        }

        /// <summary>
        /// The level-up popup appears only for the "all" popup setting; every other setting only
        /// plays a sound.
        /// </summary>
        public void Add_Lv()
        {
            lv++;

            if (addon.ins.setting.popup == addon_setting.PopupType.all)
            {
                ui.ins.popup.Add_lv(lv);
            }
            else
            {
                sound.ins.Play_Sfx("sfx_fx_lvUp");
            }
            
            addon.ins.social.Leaderboard_score_Lv();

            Refresher.Skin.Invoke();
        }
        #endregion


        #region Godmod
        /// <summary>
        /// Clamped to MAX_RANK; unlike Add_Rank, it adds no quests and shows no popups.
        /// </summary>
        public void Godmod_Set_Rank(int rank)
        {
            if (!godmod.ins.isGodmod)
                return;
            
            this.rank = Mathf.Min(rank, data_setting.MAX_RANK);
            player.ins.hidden.Set_elements();

            Refresher.UI.Invoke();
            Refresher.Skin.Invoke();
        }

        public void Godmod_Set_Lv_Max()
        {
            if (!godmod.ins.isGodmod)
                return;

            lv = player.ins.status.overLv_max_now();
			exp = 0;

			Refresher.Skin.Invoke();
        }

		/// <summary>
		/// Sets the rod level to the cap without refreshing the UI or skins.
		/// </summary>
		public void Godmod_Rod_Max()
		{
            if (!godmod.ins.isGodmod)
                return;

            rod_lv = player.ins.status.overLv_max_now();
			
		}
		
		#endregion
    }
    #endregion

    #region Craft
    /// <summary>
    /// One player_craft_element per crafting definition, stored under
    /// craft/&lt;name_withoutPrefix&gt;.
    /// </summary>
    public class player_craft : MonoBehaviour
    {
        public List<player_craft_element> elements;

        void Awake()
        {
            Refresher.Save.AddListener(Save);
            Refresher.Load.AddListener(Load);
        }

        /// <summary>
        /// Rebuilt from the data definitions each time, so definitions with no saved entry start at
        /// level 0 and saved entries with no definition are dropped.
        /// </summary>
        public void Load()
        {
            elements = new List<player_craft_element>();

            foreach(var element in data.ins.craft.elements)
            {
                elements.Add(new player_craft_element(element, player.ins.json["craft"][element.name_withoutPrefix]));
            }
        }

        /// <summary>
        /// The craft node is replaced whole, so only the current elements are written.
        /// </summary>
        public void Save()
        {
            player.ins.json["craft"] = new JSONClass();

            foreach(var element in elements)
            {
                player.ins.json["craft"][element.element.name_withoutPrefix] = element.toJson();
            }
        }

        /// <summary>
        /// Returns null when there is no match.
        /// </summary>
        public player_craft_element Get_element(data_craft_element element)
        {
            return elements.Where(el => el.element == element).FirstOrDefault();
        }

        /// <summary>
        /// Matches the full name, not name_withoutPrefix, and throws when there is no match.
        /// </summary>
        public player_craft_element Get_element(string name)
        {
            return elements.Where(el => el.element.name == name).First();
        }

        public int Get_level_sum(List<data_craft_element> list)
        {
            return elements.Where(element => list.Contains(element.element)).Select(element => (int)element.lv).Sum();
        }

        #region Godmod
        /// <summary>
        /// Toggles between states: if any element is below its final stage, all are set to
        /// completed; if every one is already completed, all go back to level 0. Collected items
        /// are left as they are.
        /// </summary>
        public void Godmod_All()
        {
            if (!godmod.ins.isGodmod)
                return;
            
            bool full = true;

            foreach(var element in elements)
            {
                if(element.lv != element.element.needs.Count)
                { 
                    full = false;
                    element.lv = element.element.needs.Count;
                }
            }

            if(full)
            {
                foreach (var element in elements)
                   element.lv = 0;
            }
        }
        #endregion
    }

    /// <summary>
    /// lv indexes element.needs; lv equal to needs.Count means every stage is done, and the methods
    /// below then return early or return null.
    /// </summary>
    public class player_craft_element
    {
        public data_craft_element element;
        public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt lv;
        public ItemNumPair_List items;

        /// <summary>
        /// A missing "lv" or "items" leaves level 0 or an empty list.
        /// </summary>
        public player_craft_element(data_craft_element data, JSONNode json)
        {
            element = data;
            lv = 0;
            if(json["lv"] != null)
                lv = json["lv"].AsInt;

            items = new ItemNumPair_List();
            if (json["items"] != null)
                items = new ItemNumPair_List(json["items"]);
        } 

        public JSONNode toJson()
        {
            var json = new JSONClass();
            json["lv"].AsInt = lv;
            json["items"] = items.Get_Json();
            return json;
        }


        /// <summary>
        /// True while the current stage still needs more of this item than is held; always false
        /// once every stage is done.
        /// </summary>
        public bool Need_item(data_item_element item)
        {
            if (element.needs.Count <= lv)
                return false;

            int needNum = element.needs[lv].Get_num(item);
            int ownNum = items.Get_num(item);
            return needNum > ownNum;
        }


        /// <summary>
        /// Adds one item whether or not the stage still needs it.
        /// </summary>
        public void Add_item(data_item_element item)
        {
            if (element.needs.Count <= lv)
                return;

            items.Add(new ItemNumPair(item, 1));
        }

        /// <summary>
        /// Moves to the next stage only when the current one is full, and clears the collected
        /// items for that next stage.
        /// </summary>
        public void Done()
        {
            if (element.needs.Count <= lv)
                return;

            if(isFull)
            {
                lv++;
                items.lists.Clear();
            }
        }

        /// <summary>
        /// True when every required count is met. It is also true when the element is already past
        /// its last stage, because the check is then skipped.
        /// </summary>
        public bool isFull
        {
            get {
                bool full = true;

                if (lv < element.needs.Count)
                {
                    foreach (var need in element.needs[lv].lists)
                    {
                        if (items.Get_num(need.element) < need.num)
                        {
                            full = false;
                            break;
                        }
                    }
                }

                return full;
            }
        }


        public ItemNumPair_List Get_Needs()
        {
            if (element.needs.Count <= lv)
                return null;
            else
                return element.needs[lv];
        }

        /// <summary>
        /// rate is total owned over total needed across the stage. For example, with needs of 3 and
        /// 2 and owned counts of 1 and 2, rate is 3/5 = 0.6. Owned counts are not capped at the
        /// need, and a stage that needs nothing gives 0/0, which is NaN for floats.
        /// </summary>
        public List<ItemNeedOwnPair> Get_NeedOwnPairs(out float rate)
        {
            rate = 0;

            int total_needed = 0;
            int total_owned = 0;

            var needs = Get_Needs();
            if (needs == null)
                return null;

            List<ItemNeedOwnPair> output = new List<ItemNeedOwnPair>();
            foreach(var item in needs.lists)
            {
                int ownedAmount = items.Get_num(item.element);
                output.Add(new ItemNeedOwnPair(item.element, item.num, ownedAmount));

                total_needed += item.num;
                total_owned += ownedAmount;
            }

            rate = (float)total_owned / total_needed;

            return output;
        }

        #region Godmod
        /// <summary>
        /// Replaces the collected items with exactly the current stage's needs, so isFull then
        /// holds.
        /// </summary>
        public void Godmod_Full()
        {
            if (!godmod.ins.isGodmod)
                return;

            items = new ItemNumPair_List();
            foreach (var need in element.needs[lv].lists)
                items.Add(need);
        }
        #endregion
    }
    #endregion
