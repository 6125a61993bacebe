// Stand-in for NGUI: UIScrollView, UIGrid.
using UnityEngine;

public class UIScrollView : MonoBehaviour {
	// The stand-in scrolls without spring motion, so there is nothing to stop.
	public void DisableSpring() {
	}
}

// Lays its active children out in cells, in child order.
public class UIGrid : MonoBehaviour {
	[SerializeField] int maxPerLine = 0;		// 0: a single line
	[SerializeField] float cellWidth = 200f;
	[SerializeField] float cellHeight = 200f;

	// Fills a row left to right, then the next row below (y goes down). z is kept.
	public void Reposition() {
		int x = 0;
		int y = 0;
		for (int i = 0; i < transform.childCount; ++i) {
			Transform child = transform.GetChild(i);
			if (!child.gameObject.activeSelf) continue;

			float z = child.localPosition.z;
			child.localPosition = new Vector3(cellWidth * x, -cellHeight * y, z);

			if (++x >= maxPerLine && maxPerLine > 0) {
				x = 0;
				++y;
			}
		}
	}
}
