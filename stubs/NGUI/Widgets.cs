// Stand-in for NGUI, the UI kit: widgets, buttons, grids and the sound helper, as small working
// replacements with only the members the game's scripts use.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public int depth;
	public Color color = Color.white;
}

public class UISprite : UIWidget
{
	public string spriteName;
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UILabel : UIWidget
{
	public string text;
}

public class UIButton : MonoBehaviour
{
	public bool isEnabled = true;
	public Action onClick;

	void OnClick()
	{
		if (isEnabled && onClick != null)
		{
			onClick();
		}
	}
}

/// <summary>
/// Lays its active children out in a row, cellWidth apart.
/// </summary>
public class UIGrid : MonoBehaviour
{
	public enum Sorting { None, Alphabetic, Horizontal, Vertical, Custom }

	public Sorting sorting = Sorting.None;
	public float cellWidth = 200;
	public Comparison<Transform> onCustomSort;
	public Action onReposition;

	public void AddChild(Transform child)
	{
		child.parent = transform;
		Reposition();
	}

	/// <summary>
	/// The active children, sorted by onCustomSort when sorting is Custom.
	/// </summary>
	public List<Transform> GetChildList()
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if (t.gameObject.activeSelf)
			{
				list.Add(t);
			}
		}
		if (sorting == Sorting.Custom && onCustomSort != null)
		{
			list.Sort(onCustomSort);
		}
		return list;
	}

	public void Reposition()
	{
		List<Transform> list = GetChildList();
		for (int i = 0; i < list.Count; i++)
		{
			list[i].localPosition = new Vector3(i * cellWidth, 0, 0);
		}
		if (onReposition != null)
		{
			onReposition();
		}
	}
}

/// <summary>
/// The speaker: a clip that plays is printed by name while the volume is on.
/// </summary>
public static class NGUITools
{
	public static float soundVolume = 1;

	public static void PlaySound(AudioClip clip)
	{
		PlaySound(clip, 1, 1);
	}

	public static void PlaySound(AudioClip clip, float volume, float pitch)
	{
		if (clip != null && soundVolume * volume > 0)
		{
			Console.Write("~" + clip.name + " ");
		}
	}
}
