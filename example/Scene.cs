// Unity's part: builds the scene as Unity would load it, fills the inspector fields (an empty GameObject, widget or
// collider field gets a new child object named after the field) and sends Awake, OnEnable and Start.
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;

public static class Scene
{
	// 게임 서버 스탠드인을 빈 포트에 띄운다
	public static string StartServer(string userDataPath)
	{
		// Binding port 0 lets the system pick a free loopback port, and the listener is stopped at
		// once so the port can be handed to GameServer below.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return new GameServer(userDataPath, port).Url;
	}

	public static void Build(string serverUrl)
	{
		// 매니저는 먼저 깨어나 유저 정보를 받는다
		GameObject managers = new GameObject("Managers");
		managers.AddComponent<NetworkMng>().mServerUrl = serverUrl;
		// Fill creates the AudioSource child for mEfxSource; the array field is not a Component,
		// so it is set here with one named clip per SoundType in enum order, which PlayEfx indexes
		// by enum value.
		Fill(managers.AddComponent<SoundMng>()).mEfxClips = Enum.GetNames(typeof(Constant.SoundType)).Select(n => new AudioClip { name = n }).ToArray();
		// Awake has to come before the request, because it sets NetworkMng.instance and
		// SoundMng.instance and the next line reads the first.
		managers.SendMessage("Awake");
		// StartCoroutine and WWW here both finish before returning, so UserdataContainer.instance
		// already holds the server's data when the rank and temp-storage loops read it below.
		NetworkMng.instance.OnServerRequest(Constant.ServerRequestType.UserInfo, new WWWForm());

		UIMng ui = Add<UIMng>(null, "UI");
		ui.mPopUp.SetActive(false);
		ui.mLoading.SetActive(false);

		// The inventory is made without Add, so Fill never runs on it, and its GameObject fields
		// get card objects on the next lines instead of empty children.
		UIInventoryMng inventory = new GameObject("Inventory").AddComponent<UIInventoryMng>();
		inventory.mUiMng = ui;
		foreach (FieldInfo field in typeof(UIInventoryMng).GetFields().Where(f => f.FieldType == typeof(GameObject)))
			field.SetValue(inventory, Card(inventory, field.Name, inventory).gameObject);
		inventory.mInvenCards = Enumerable.Range(0, 10).Select(i => Card(inventory, "mInvenCards" + i, inventory)).ToArray();
		inventory.mMaterialSlotCards = Enumerable.Range(0, 3).Select(i => Card(inventory, "mMaterialSlotCards" + i, inventory)).ToArray();
		inventory.mUiInventoryStatusMng = Keys(Add<UIInventoryStatusMng>(inventory, "mUiInventoryStatusMng"), "_name$|^mStatus_[0-9]+$");
		UIItemCompareMng compare = ui.mUiItemCompareMng = inventory.mUiItemCompareMng = Add<UIItemCompareMng>(inventory, "mUiItemCompareMng");
		compare.mUiInventoryMng = inventory;
		compare.mBeforeItemDetailInfo = Detail(compare, "mBeforeItemDetailInfo");
		compare.mAfterItemDetailInfo = Detail(compare, "mAfterItemDetailInfo");
		compare.gameObject.SetActive(false);

		// 랭킹 팝업과 채집 임시 보관함의 카드는 그 화면이 채운다
		UIRankPopupMng rank = Add<UIRankPopupMng>(null, "RankPopup");
		rank.mItemDetailInfo = Detail(rank, "mItemDetailInfo");
		rank.mItemDetailInfo.gameObject.SetActive(false);
		// This makes one card per ranking-user item, with no inventory link; an empty list makes
		// none.
		for (int i = 0; i < UserdataContainer.instance.RankUserEquipInfo.Count; i++)
		{
			UIItemCardMng card = Card(rank, "mRankCards" + i, null);
			card.mUiRankPopupMng = rank;
			card.SetItemCardInfo(UserdataContainer.instance.RankUserEquipInfo[i], Constant.EquipState.RankPopup);
		}
		UIInGameTempInventoryMng temp = Add<UIInGameTempInventoryMng>(null, "TempStorage");
		// The count is set before Start, which calls SelectGetCard(0) and so draws 2 without
		// changing it.
		temp.mSelectCount = 2;
		// This takes up to three bag items (state 100) in dictionary enumeration order, and fewer
		// bag items give fewer cards.
		Equipment[] tempItems = UserdataContainer.instance.PlayerEquipment.Values.Where(item => item.state == (int)Constant.EquipState.Inven).Take(3).ToArray();
		for (int i = 0; i < tempItems.Length; i++)
		{
			UIItemCardMng card = Card(temp, "mTempCards" + i, inventory);
			card.mUiInGameTempInventoryMng = temp;
			card.SetItemCardInfo(tempItems[i], Constant.EquipState.TempStorage);
		}

		UIShopMng shop = Add<UIShopMng>(null, "Shop");
		shop.mUiMng = ui;
		shop.mNotInputMask.SetActive(false);
		// ShopSkill is also made without Add: the slot fields are set in the loop first, so the
		// Fill at the end skips them and only adds children for fields that are still empty.
		UIShopSkillMng skill = ui.mUiShopSkillMng = new GameObject("ShopSkill").AddComponent<UIShopSkillMng>();
		skill.mUiShopMng = shop;
		int slotIndex = 0;
		// slotIndex counts matching fields in the order GetFields returns them, not by the digits
		// in their names.
		foreach (FieldInfo field in typeof(UIShopSkillMng).GetFields().Where(f => Regex.IsMatch(f.Name, "^m(Active|Passive)Skill[0-9]+$")))
		{
			// 자식 0 선택 표시, 3 잠금 (레벨 제한이 있는 2~7번)
			GameObject slot = Children(skill, field.Name, "Select", "Icon", "Back", "Lock");
			slot.AddComponent<UIButton>();
			Fill(slot.AddComponent<UIShopSkillSlotMng>()).mUiShopSkillMng = skill;
			// The lock (child 3) is shown for slotIndex 2 to 7, so slotIndex 5 gives a visible
			// lock while 0, 1 and 8 onward hide it.
			slot.transform.GetChild(3).gameObject.SetActive(slotIndex >= 2 && slotIndex <= 7);
			field.SetValue(skill, slot);
			slotIndex++;
		}
		skill.mActiveMainSlot = Children(skill, "mActiveMainSlot", "Mark", "Icon", "Empty");
		skill.mActiveSubSlot = Children(skill, "mActiveSubSlot", "Mark", "Icon", "Empty");
		skill.mActiveMainSlot.transform.GetChild(1).gameObject.AddComponent<UISprite>();
		skill.mActiveSubSlot.transform.GetChild(1).gameObject.AddComponent<UISprite>();
		Keys(Fill(skill), "Text$");
		skill.mEffectSkill.SetActive(false);

		// Each message goes to every root tree before the next message starts, so all Awakes
		// finish before any OnEnable or Start; Managers is left out because it already got Awake.
		foreach (string message in new[] { "Awake", "OnEnable", "Start" })
		{
			foreach (Component root in new Component[] { ui, inventory, rank, temp, shop, skill })
				Broadcast(root.transform, message);
		}
	}

	// 경로, 활성, 라벨 글자, 스프라이트, 알파와 색, 0이 아닌 위치를 한 줄씩
	public static void Show(Transform target, string path)
	{
		string line = path + (target.gameObject.activeSelf ? " active" : " inactive");
		UIWidget widget = target.GetComponent<UIWidget>();
		if (widget is UILabel)
			line += " text=\"" + ((UILabel)widget).text + "\"";
		if (widget is UISprite)
			line += " sprite=" + ((UISprite)widget).spriteName + (((UISprite)widget).atlas ? "@" + ((UISprite)widget).atlas.name : "");
		if (widget)
			line += (widget.enabled ? "" : " disabled") + " alpha=" + widget.alpha + " color=" + widget.color;
		if (!target.localPosition.Equals(new Vector3()))
			line += " position=" + target.localPosition;
		Console.WriteLine(line);
		for (int i = 0; i < target.childCount; i++)
			Show(target.GetChild(i), path + "/" + target.GetChild(i).gameObject.name);
	}

	/// <summary>
	/// This works pre-order, so a parent gets the message before any of its children, and inactive
	/// objects are visited too because activeSelf is not checked.
	/// </summary>
	static void Broadcast(Transform target, string message)
	{
		target.gameObject.SendMessage(message);
		for (int i = 0; i < target.childCount; i++)
			Broadcast(target.GetChild(i), message);
	}

	static T Add<T>(Component parent, string name) where T : Component, new()
	{
		GameObject obj = new GameObject(name);
		if (parent)
			obj.transform.parent = parent.transform;
		return Fill(obj.AddComponent<T>());
	}

	// 비어 있는 GameObject, 위젯, 콜라이더 필드에 필드 이름의 자식 오브젝트를 넣는다
	static T Fill<T>(T component) where T : Component
	{
		// A field is filled only when it is null and its type is GameObject or a Component type
		// from the same assembly as GameObject; for example, an empty AudioSource field gets a
		// child named after the field that carries a new AudioSource.
		foreach (FieldInfo field in component.GetType().GetFields())
		{
			Type type = field.FieldType;
			if (field.GetValue(component) != null || (type != typeof(GameObject) && !(typeof(Component).IsAssignableFrom(type) && type.Assembly == typeof(GameObject).Assembly)))
				continue;
			GameObject child = new GameObject(field.Name);
			child.transform.parent = component.transform;
			field.SetValue(component, type == typeof(GameObject) ? child : typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(type).Invoke(child, null));
		}
		return component;
	}

	static GameObject Children(Component parent, string name, params string[] childNames)
	{
		GameObject obj = new GameObject(name);
		obj.transform.parent = parent.transform;
		foreach (string childName in childNames)
			new GameObject(childName).transform.parent = obj.transform;
		return obj;
	}

	/// <summary>
	/// Every card's selection marker starts hidden, and inventory is null for the rank and detail
	/// cards.
	/// </summary>
	static UIItemCardMng Card(Component parent, string name, UIInventoryMng inventory)
	{
		UIItemCardMng card = Add<UIItemCardMng>(parent, name);
		card.mUiInventoryMng = inventory;
		card.mItemSelect.SetActive(false);
		return card;
	}

	static UIItemDetailInfoMng Detail(Component parent, string name)
	{
		UIItemDetailInfoMng detail = Add<UIItemDetailInfoMng>(parent, name);
		detail.mItemCard = Card(detail, "mItemCard", null);
		return detail;
	}

	// 인스펙터에서 라벨에 넣어 둔 번역 키 "UI_<필드 이름>"
	static T Keys<T>(T component, string fieldPattern) where T : Component
	{
		// Label fields are read from T, matched against the regex and given "UI_" plus the name
		// without its first letter, so mStatus_3 gets "UI_Status_3".
		foreach (FieldInfo field in typeof(T).GetFields().Where(f => f.FieldType == typeof(UILabel) && Regex.IsMatch(f.Name, fieldPattern)))
			((UILabel)field.GetValue(component)).text = "UI_" + field.Name.Substring(1);
		return component;
	}
}
