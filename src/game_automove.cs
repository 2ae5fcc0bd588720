using System;
using System.Linq;
using UnityEngine;

// 자동 이동 : 고른 목표(보석, 숙련, 호박, 보스)가 있는 가장 가까운 장소로 배를 옮긴다
// 자동 판매를 켜면 가방이 찼을 때 가까운 항구에 들러 자동 판매권 1개로 모두 판다
public class game_automove : MonoBehaviour
{
	public enum State
	{
		off,
		normal,	// 모든 필드
		rare	// 충전된 필드 (희귀 물고기)
	}

	public const float TIME_CHECK = 1f;

	public State state_now { get; private set; }

	private bool gem, mastery, amber, boss, autoSell;
	private data_place_element target;
	private float time_check;

	public bool canUse_autoSell
	{
		get { return data.ins.currecny.autosell.check_currency_unlocked(); }
	}

	void Awake()
	{
		// Any reinitialise always switches automove off.
		Refresher.Initiate.AddListener(Stop);
	}

	public void Play(bool gem, bool mastery, bool amber, bool boss, bool autoSell, State search_range)
	{
		this.gem = gem;
		this.mastery = mastery;
		this.amber = amber;
		this.boss = boss;
		// Auto-sell stays off when it is not unlocked, whatever the caller passes.
		this.autoSell = autoSell && canUse_autoSell;

		state_now = search_range;
		target = null;
		// Zero makes the first check run on the next frame instead of a second later.
		time_check = 0;

		Refresher.UI.Invoke();
	}

	public void Stop()
	{
		state_now = State.off;
		target = null;

		Refresher.UI.Invoke();
	}

	void Update()
	{
		if (!player.isLoaded) return;
		if (state_now == State.off) return;

		// 배를 멈추면(장소 해제) 자동 이동도 끝
		if (target != null && player.ins.ship.place == null)
		{
			Stop();
			return;
		}

		// Checks run at most once per TIME_CHECK seconds.
		time_check -= Time.deltaTime;
		if (time_check > 0) return;
		time_check = TIME_CHECK;

		// The timer is already reset, so a fight or voyage delays the next check by a full
		// TIME_CHECK.
		if (game.ins.isFighting) return;
		if (player.ins.ship.moving) return;

		// 자동 판매
		if (autoSell && player.ins.inven.isFull && player.ins.inven.Can_SellAnyItems() && player.ins.currency.autosell.Can_Use(1))
		{
			if (player.ins.ship.isHarbor)
			{
				player.ins.inven.Sell_All_Autosell(null, false);
				player.ins.currency.autosell.Use(1);
				Refresher.UI.Invoke();
			}
			else
			{
				// Selling needs a harbor. Until one is reached, no fishing target is picked this
				// tick. If no harbor qualifies, Move gets null and the ship stays put.
				Move(Get_Nearest(place => place.type == data_place.Type.harbor));
				return;
			}
		}

		// 지금 장소에 아직 목표가 있으면 계속 낚시
		if (target != null && player.ins.ship.isPlace(target) && Is_Target(target)) return;

		Move(Get_Nearest(Is_Target));
	}

	private bool Is_Target(data_place_element place)
	{
		// Places without player state are never targets.
		var element = player.ins.place.Get_dic(place);
		if (element == null) return false;

		switch (place.type)
		{
			case data_place.Type.field:
				// 보스 : 랭크업 보스가 나오는 필드
				if (boss && (int)place.rank == (int)player.ins.character.rank) return true;
				// 보석 : 아이템을 주는 물고기가 나오는 필드
				if (gem && (int)place.rank <= (int)player.ins.character.rank && (state_now == State.normal || element.charge_isReady)) return true;
				// Boss needs an exact rank match. Gem accepts any field at or below rank, and in
				// rare mode only charged ones.
				return false;
			case data_place.Type.special:
				// 숙련 : 충전된 특수 장소
				return mastery && element.charge_isReady;
			case data_place.Type.legend:
				// 호박 : 전설 장소
				return amber && place == player.ins.place.place_legend;
		}
		return false;
	}

	private data_place_element Get_Nearest(Func<data_place_element, bool> condition)
	{
		// Returns null when nothing qualifies. Ties in distance keep list order.
		return data.ins.place.list
			.Where(place => place.isInteractable && condition(place))
			.OrderBy(place => Vector2.Distance(place.position, player.ins.ship.position))
			.FirstOrDefault();
	}

	private void Move(data_place_element place)
	{
		if (place == null) return;

		// target is set even when already there, so the stay check in Update can match it.
		target = place;
		if (!player.ins.ship.isPlace(place))
		{
			player.ins.ship.SmartMove(place);
		}
	}
}
