// Stand-in for the NGUI interface kit: input field, grid, button, event delegates and the tap dispatcher (UICamera).
using System;
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
	readonly Action callback;

	public EventDelegate(Action callback) { this.callback = callback; }

	public void Execute() { if (callback != null) callback(); }

	public static void Execute(List<EventDelegate> list)
	{
		foreach (EventDelegate d in list.ToArray()) d.Execute();
	}
}

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
}

public class UIInput : MonoBehaviour
{
	public string defaultText;
	public int characterLimit;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	string mValue = "";

	public string value
	{
		get { return mValue; }
		set
		{
			mValue = value ?? "";
			if (characterLimit > 0 && mValue.Length > characterLimit) mValue = mValue.Substring(0, characterLimit);
		}
	}

	// What typing a text and pressing enter does: value (cut to the limit), the label shows it, onSubmit runs.
	public void Submit(string text)
	{
		value = text;
		UILabel label = GetComponent<UILabel>();
		if (label != null) label.text = value;
		EventDelegate.Execute(onSubmit);
	}
}

// Lays its active children out in a column in name order on its next Update, then disables itself.
public class UIGrid : MonoBehaviour
{
	public float cellHeight = 200f;

	void Update()
	{
		Reposition();
		enabled = false;
	}

	void Reposition()
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if (t.gameObject.activeSelf) list.Add(t);
		}
		list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		for (int i = 0; i < list.Count; i++)
		{
			list[i].SetSiblingIndex(i);
			list[i].localPosition = new Vector3(0f, -i * cellHeight, 0f);
		}
	}
}

public static class UICamera
{
	// What a tap on `go` does: the message goes to the object; a click also runs its UIButton's onClick.
	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go == null || !go.activeInHierarchy) return;
		go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
		if (funcName != "OnClick") return;
		UIButton b = go.GetComponent<UIButton>();
		if (b != null && b.enabled) EventDelegate.Execute(b.onClick);
	}
}
