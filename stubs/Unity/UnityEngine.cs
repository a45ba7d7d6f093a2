// Stand-in for Unity's engine (UnityEngine), which no registry serves: only the members the scripts call.
// There is no frame clock: Invoke and coroutines run at once. No sound device: AudioSource logs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		/// <summary>
		/// This only tests for null, while Unity's operator also returns false for a destroyed
		/// object.
		/// </summary>
		public static implicit operator bool(Object obj)
		{
			return !ReferenceEquals(obj, null);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal const BindingFlags Methods = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		// 프레임 시계가 없으므로 지연 없이 바로 부른다
		public void Invoke(string methodName, float time)
		{
			GetType().GetMethod(methodName, Methods).Invoke(this, null);
		}

		// 코루틴도 끝까지 바로 돌린다
		public void StartCoroutine(IEnumerator routine)
		{
			while (routine.MoveNext())
			{
			}
		}
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1f, 1f, 1f);
		private Transform mParent;
		private List<Transform> mChildren = new List<Transform>();

		public Transform parent
		{
			get { return mParent; }
			set
			{
				if (mParent)
					mParent.mChildren.Remove(this);
				mParent = value;
				if (value)
					value.mChildren.Add(this);
			}
		}

		public int childCount
		{
			get { return mChildren.Count; }
		}

		public Transform GetChild(int index)
		{
			return mChildren[index];
		}
	}

	public class GameObject : Object
	{
		private static List<GameObject> sObjects = new List<GameObject>();
		private List<Component> mComponents = new List<Component>();

		public Transform transform { get; private set; }

		public bool activeSelf { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			activeSelf = true;
			transform = AddComponent<Transform>();
			sObjects.Add(this);
		}

		/// <summary>
		/// This only records the flag; Unity also sends OnEnable or OnDisable and deactivates the
		/// children in the hierarchy.
		/// </summary>
		public void SetActive(bool value)
		{
			activeSelf = value;
		}

		public T GetComponent<T>() where T : Component
		{
			return mComponents.OfType<T>().FirstOrDefault();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			// Unlike Unity, adding a component here calls no Awake or OnEnable, so Scene sends
			// them itself.
			T component = new T();
			component.name = name;
			component.gameObject = this;
			mComponents.Add(component);
			return component;
		}

		// 오브젝트의 모든 MonoBehaviour에서 그 이름의 메서드를 부른다. 정수 인자는 매개변수 형(int, enum, bool)으로 바꾼다
		public void SendMessage(string methodName, object value = null)
		{
			foreach (MonoBehaviour behaviour in mComponents.OfType<MonoBehaviour>().ToList())
			{
				MethodInfo method = behaviour.GetType().GetMethod(methodName, MonoBehaviour.Methods);
				// A missing method is skipped silently here, while Unity's SendMessage by default
				// logs an error when no component has the method.
				if (method == null)
					continue;
				ParameterInfo[] parameters = method.GetParameters();
				object[] args = null;
				if (parameters.Length > 0)
				{
					Type type = parameters[0].ParameterType;
					args = new object[] { type.IsEnum ? Enum.ToObject(type, value) : Convert.ChangeType(value, type) };
				}
				method.Invoke(behaviour, args);
			}
		}

		// "루트/자식/손자" 경로로 찾는다. 같은 이름의 루트는 나중에 만든 것
		public static GameObject Find(string path)
		{
			string[] names = path.Split('/');
			// Inactive objects are found too, while Unity's GameObject.Find returns only active
			// ones.
			GameObject found = sObjects.LastOrDefault(obj => obj.name == names[0] && obj.transform.parent == null);
			for (int i = 1; i < names.Length && found; i++)
			{
				GameObject child = null;
				for (int j = 0; j < found.transform.childCount; j++)
				{
					if (found.transform.GetChild(j).gameObject.name == names[i])
						child = found.transform.GetChild(j).gameObject;
				}
				found = child;
			}
			return found;
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public override string ToString()
		{
			return "(" + x + ", " + y + ", " + z + ")";
		}
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public override string ToString()
		{
			return string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
		}
	}

	public class BoxCollider : Behaviour
	{
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public class WWWForm
	{
		private StringBuilder mData = new StringBuilder();

		public void AddField(string fieldName, string value)
		{
			if (mData.Length > 0)
				mData.Append('&');
			mData.Append(Uri.EscapeDataString(fieldName)).Append('=').Append(Uri.EscapeDataString(value));
		}

		public void AddField(string fieldName, int i)
		{
			AddField(fieldName, i.ToString());
		}

		public byte[] data
		{
			get { return Encoding.UTF8.GetBytes(mData.ToString()); }
		}
	}

	// 폼을 HTTP POST로 보낸다. 프레임 시계가 없으므로 만들 때 응답까지 받는다
	public class WWW
	{
		private static HttpClient sClient = new HttpClient();

		public string text;
		public string error;

		public WWW(string url, WWWForm form)
		{
			try
			{
				ByteArrayContent content = new ByteArrayContent(form.data);
				content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
				HttpResponseMessage response = sClient.Send(new HttpRequestMessage(HttpMethod.Post, url) { Content = content });
				text = new StreamReader(response.Content.ReadAsStream()).ReadToEnd();
				if (!response.IsSuccessStatusCode)
					error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (HttpRequestException e)
			{
				error = e.Message;
			}
		}
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public static class Resources
	{
		// 빌드 출력에 복사된 Resources 폴더에서 읽는다
		public static Object Load(string path)
		{
			string[] files = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources"), path + ".*");
			if (files.Length == 0)
				return null;
			return new TextAsset { name = path, text = File.ReadAllText(files[0]) };
		}
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public void PlayOneShot(AudioClip clip)
		{
			Debug.Log("sound " + clip.name);
		}
	}
}
