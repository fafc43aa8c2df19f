using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Switches the main scene's views. The views are the children of the scene's
/// ViewContainerObject, each named after its ViewIndex; one is shown at a time.
/// </summary>
public static class ViewManager
{
	static ViewContainerObject container;
	static View currentView;
	static ViewIndex currentIndex;
	static List<ViewIndex> history = new List<ViewIndex>();

	public static void SwitchView(ViewIndex index)
	{
		SwitchView(index, null);
	}

	/// <summary>
	/// Walks the current view out and the new one in, then calls back. The view left is kept in
	/// the history for SwitchPrevious.
	/// </summary>
	public static void SwitchView(ViewIndex index, Action _callback)
	{
		Switch(index, _callback, true);
	}

	/// <summary>
	/// Goes back to the view shown before the current one.
	/// </summary>
	public static void SwitchPrevious()
	{
		FindContainer();
		if (history.Count == 0)
		{
			return;
		}
		ViewIndex previous = history[history.Count - 1];
		history.RemoveAt(history.Count - 1);
		Switch(previous, null, false);
	}

	/// <summary>
	/// Switches to the view and forgets every view shown before.
	/// </summary>
	public static void BackEmptyWithView(ViewIndex index)
	{
		FindContainer();
		history.Clear();
		Switch(index, null, false);
	}

	public static void RefreshView()
	{
		if (currentView != null)
		{
			currentView.Refresh();
		}
	}

	public static View GetView(ViewIndex index)
	{
		FindContainer();
		if (container == null)
		{
			return null;
		}
		Transform child = container.transform_.Find(index.ToString());
		return child != null ? child.GetComponent<View>() : null;
	}

	static void FindContainer()
	{
		if (container == null)
		{
			// A new main scene starts with no view shown and an empty history.
			container = (ViewContainerObject)UnityEngine.Object.FindObjectOfType(typeof(ViewContainerObject));
			currentView = null;
			history.Clear();
		}
	}

	static void Switch(ViewIndex index, Action _callback, bool keepHistory)
	{
		View next = GetView(index);
		if (next == null)
		{
			Debug.LogError("No view " + index + " in the scene");
			return;
		}
		container.StartCoroutine(Co_Switch(index, next, _callback, keepHistory));
	}

	static IEnumerator Co_Switch(ViewIndex index, View next, Action _callback, bool keepHistory)
	{
		View previous = currentView;
		if (previous != null)
		{
			previous.PreWalkOut();
			float outTime = previous.WalkOut();
			if (outTime > 0f)
			{
				yield return new WaitForSeconds(outTime);
			}
			previous.WalkedOut();
			previous.gameObject.SetActive(false);
			if (keepHistory)
			{
				history.Add(currentIndex);
			}
		}
		currentView = next;
		currentIndex = index;
		next.gameObject.SetActive(true);
		next.PreWalkIn();
		next.Setup(new ViewParams());
		float inTime = next.WalkIn();
		if (inTime > 0f)
		{
			yield return new WaitForSeconds(inTime);
		}
		next.WalkedIn();
		if (_callback != null)
		{
			_callback();
		}
	}
}
