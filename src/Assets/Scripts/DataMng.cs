/*
 * Keeps the observer list and the option totals of the worn items. NetworkMng calls ApplyData
 * after each reply; it rebuilds the totals from UserdataContainer, then notifies observers unless
 * the event is None. GetPlayerOptions returns the latest array.
 */
using System.Collections.Generic;
using System.Linq;

public class DataMng
{
	public static DataMng instance = new DataMng();

	private List<IObserver> mObservers = new List<IObserver>();

	// 옵션 번호 -> 착용 아이템 합계 (21 전투력)
	private float[] mPlayerOptions = new float[23];

	public void AddObserver(IObserver setObserver)
	{
		mObservers.Add(setObserver);
	}

	public void RemoveObserver(IObserver setObserver)
	{
		mObservers.Remove(setObserver);
	}

	public void ApplyData(Constant.DataEvent e)
	{
		// A new array is made on each call, so an array taken earlier from GetPlayerOptions keeps
		// the old totals.
		mPlayerOptions = new float[23];
		foreach (Equipment item in UserdataContainer.instance.PlayerEquipment.Values)
		{
			if (item.state >= (int)Constant.EquipState.EquipHole)
				continue;
			for (int i = 1; i <= 10; i++)
			{
				int optionId = (int)typeof(Equipment).GetField("option_id" + i).GetValue(item);
				float optionValue = (float)typeof(Equipment).GetField("option_val" + i).GetValue(item);
				if (optionId > 0)
				{
					mPlayerOptions[optionId] += optionValue;
					// Slot 21 collects BattlePointCalculator for every option, so an option value
					// of 7.9 adds 7.9 to its own slot and 7 to slot 21; option ids must stay below
					// 23.
					mPlayerOptions[21] += Constant.BattlePointCalculator(optionId, optionValue);
				}
			}
		}

		// 알림 중에 옵저버가 스스로 빠질 수 있으므로 복사본으로 돈다
		if (e != Constant.DataEvent.None)
		{
			foreach (IObserver observer in mObservers.ToList())
				observer.OnNotify(e);
		}
	}

	public float[] GetPlayerOptions()
	{
		return mPlayerOptions;
	}

	// 양손 모두 착용
	public bool IsBothhand()
	{
		Dictionary<int, Equipment>.ValueCollection items = UserdataContainer.instance.PlayerEquipment.Values;
		return items.Any(item => item.state == (int)Constant.EquipState.EquipLeftHand) && items.Any(item => item.state == (int)Constant.EquipState.EquipRightHand);
	}
}
