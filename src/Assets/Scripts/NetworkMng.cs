/*
 * POSTs a form to mServerUrl plus the request type's name. On reply it replaces
 * UserdataContainer.instance with the returned user data, then has DataMng recompute and notify
 * with an event matched to the request. Awake must run first, because it sets the static instance
 * that callers use.
 */
using System.Collections;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class NetworkMng : MonoBehaviour
{
	public static NetworkMng instance;

	// 게임 서버 주소 (요청 종류 이름이 뒤에 붙는다)
	public string mServerUrl;

	void Awake()
	{
		instance = this;
	}

	public void OnServerRequest(Constant.ServerRequestType setRequestType, WWWForm setForm)
	{
		StartCoroutine(ServerRequest(setRequestType, setForm));
	}

	private IEnumerator ServerRequest(Constant.ServerRequestType setRequestType, WWWForm setForm)
	{
		WWW www = new WWW(mServerUrl + setRequestType.ToString(), setForm);
		yield return www;

		if (www.error != null)
		{
			Debug.Log(setRequestType + " failed: " + www.error);
			yield break;
		}

		// 응답: 결과 (1 성공, 0 거절)와 유저 데이터 전체
		JObject reply = JObject.Parse(www.text);
		// The data is replaced even when result is 0; success only changes which event
		// UserSkillEquip sends.
		UserdataContainer.instance = reply["user"].ToObject<UserdataContainer>();
		bool success = (int)reply["result"] == 1;
		Debug.Log(setRequestType + " result " + reply["result"] + " " + reply["user"]["PlayerInfo"].ToString(Formatting.None));

		// UserInfo keeps None, so DataMng recomputes the totals but notifies no observer.
		Constant.DataEvent e = Constant.DataEvent.None;
		switch (setRequestType)
		{
		case Constant.ServerRequestType.UserSkillManage:
			e = Constant.DataEvent.User_Skill_Manage_Finish;
			break;
		case Constant.ServerRequestType.UserSkillEquip:
			e = success ? Constant.DataEvent.User_Skill_Equip_Finish : Constant.DataEvent.User_Skill_Equip_Fail;
			break;
		case Constant.ServerRequestType.ComponuntRemove:
			e = Constant.DataEvent.Componunt_Remove_Finish;
			break;
		}
		DataMng.instance.ApplyData(e);
	}
}
