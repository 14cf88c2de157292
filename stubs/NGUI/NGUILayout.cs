// Stand-in for NGUI (Tasharen's UI kit for Unity): the grid and table that place their active
// children, in transform order, by setting their local positions.
using UnityEngine;

/// <summary>
/// Places active children in cells left to right, maxPerLine to a line (0: all on one line), lines
/// going down.
/// </summary>
public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public int maxPerLine = 0;

	public void Reposition()
	{
		int index = 0;
		foreach (Transform child in transform)
		{
			if (!child.gameObject.activeSelf)
				continue;

			int column = maxPerLine > 0 ? index % maxPerLine : index;
			int line = maxPerLine > 0 ? index / maxPerLine : 0;
			child.localPosition = new Vector3(column * cellWidth, -line * cellHeight, child.localPosition.z);
			index++;
		}
	}
}

/// <summary>
/// Stacks active children downwards. Widgets have no size without rendering, so each child takes
/// one unit of height.
/// </summary>
public class UITable : MonoBehaviour
{
	public void Reposition()
	{
		int index = 0;
		foreach (Transform child in transform)
		{
			if (!child.gameObject.activeSelf)
				continue;

			child.localPosition = new Vector3(0f, -index, child.localPosition.z);
			index++;
		}
	}
}
