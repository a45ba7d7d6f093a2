// Stand-in for NGUI, which no registry serves: only the members the scripts call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = new Color(1f, 1f, 1f, 1f);
	public int depth;

	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
}

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName;
}

public class UIAtlas : MonoBehaviour
{
}

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	// 터치되면 onClick 목록을 실행한다
	void OnClick()
	{
		// Runs onClick on every tap with no enabled check, whereas NGUI's UIButton skips a
		// disabled button.
		EventDelegate.Execute(onClick);
	}
}

public class EventDelegate
{
	public class Parameter
	{
		public object value;
		public Type expectedType;
	}

	public Parameter[] parameters;
	private MonoBehaviour mTarget;
	private MethodInfo mMethod;

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethod = target.GetType().GetMethod(methodName, MonoBehaviour.Methods);
		parameters = new Parameter[mMethod.GetParameters().Length];
	}

	public static void Add(List<EventDelegate> list, EventDelegate del)
	{
		list.Add(del);
	}

	public static void Execute(List<EventDelegate> list)
	{
		foreach (EventDelegate del in list.ToList())
			del.Execute();
	}

	public bool Execute()
	{
		mMethod.Invoke(mTarget, parameters.Select(p => p.value).ToArray());
		return true;
	}
}
