// Stand-in for the game's server, which is not rebuilt: an HTTP server on 127.0.0.1 at the port given at its start,
// seeded from a user-data JSON file and changing its own copy. POST /<ServerRequestType> with the form fields;
// each reply is {"result": 1 done or 0 refused, "user": the whole user data}.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class GameServer
{
	public string Url;
	private JObject mUser;
	private HttpListener mListener = new HttpListener();

	public GameServer(string userDataPath, int port)
	{
		mUser = JObject.Parse(File.ReadAllText(userDataPath));
		Url = "http://127.0.0.1:" + port + "/";
		mListener.Prefixes.Add(Url);
		mListener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	private void Serve()
	{
		while (true)
		{
			HttpListenerContext context = mListener.GetContext();
			string body = new StreamReader(context.Request.InputStream).ReadToEnd();
			Dictionary<string, string> form = body.Split('&', System.StringSplitOptions.RemoveEmptyEntries).Select(field => field.Split('='))
				.ToDictionary(field => WebUtility.UrlDecode(field[0]), field => WebUtility.UrlDecode(field[1]));
			int result = Handle(context.Request.Url.AbsolutePath.Trim('/'), form);
			byte[] reply = Encoding.UTF8.GetBytes("{\"result\":" + result + ",\"user\":" + mUser.ToString(Formatting.None) + "}");
			context.Response.OutputStream.Write(reply, 0, reply.Length);
			context.Response.Close();
		}
	}

	private int Handle(string requestType, Dictionary<string, string> form)
	{
		JToken player = mUser["PlayerInfo"];
		switch (requestType)
		{
		case "UserSkillManage":
			if (form["manage_type"] == "1")
			{
				JToken skill = Skill(form["skill_no"]);
				skill["skill_level"] = (int)skill["skill_level"] + 1;
			}
			else
			{
				foreach (JToken skill in mUser["SkillInfo"])
				{
					skill["skill_level"] = 0;
					skill["equip_slot"] = 0;
				}
				player["gem"] = (int)player["gem"] - 300;
			}
			return 1;
		case "UserSkillEquip":
			JToken equipSkill = Skill(form["equip_skill_no"]);
			if ((int)equipSkill["skill_category"] != 1 || (int)equipSkill["skill_level"] == 0)
				return 0;
			if (form["remove_skill_no"] != "0")
				Skill(form["remove_skill_no"])["equip_slot"] = 0;
			equipSkill["equip_slot"] = int.Parse(form["equip_slot"]);
			return 1;
		case "ComponuntRemove":
			JToken item = mUser["PlayerEquipment"][form["inven_no"]];
			player["gold"] = (int)player["gold"] - (int)mUser["PlayerEquipment"][(string)item["component_id1"]]["level"] * 5000;
			item["component_id1"] = 0;
			return 1;
		}
		return 1;
	}

	private JToken Skill(string skillNo)
	{
		return mUser["SkillInfo"].First(skill => (string)skill["skill_no"] == skillNo);
	}
}
