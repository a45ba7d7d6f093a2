/*
 * Base for the scene tests. Each test's constructor replaces DataMng.instance, starts a server
 * seeded from the UserData.json beside the test binaries, and builds the scene. The helpers find
 * objects by path, send them messages, and read labels, sprite names and active flags.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// 매니저가 싱글턴이므로 테스트를 하나씩 돌린다
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// 테스트마다 시드 데이터의 서버 스탠드인과 예제의 씬을 새로 만든다
public abstract class SceneTest
{
	protected SceneTest()
	{
		DataMng.instance = new DataMng();
		Scene.Build(Scene.StartServer(Path.Combine(AppContext.BaseDirectory, "UserData.json")));
	}

	protected static void Tap(string path, string message, object value = null)
	{
		GameObject.Find(path).SendMessage(message, value);
	}

	protected static T Get<T>(string path) where T : Component
	{
		return GameObject.Find(path).GetComponent<T>();
	}

	protected static string Text(string path)
	{
		return Get<UILabel>(path).text;
	}

	protected static string Sprite(string path)
	{
		return Get<UISprite>(path).spriteName;
	}

	protected static bool Active(string path)
	{
		return GameObject.Find(path).activeSelf;
	}
}
