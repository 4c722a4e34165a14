// Stand-in for NGUI's UIGrid (headless: lays the children out by cell size, see README).
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }
    public enum Sorting { None, Alphabetic }

    public Arrangement arrangement = Arrangement.Horizontal;
    public Sorting sorting = Sorting.None;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public int maxPerLine = 0;
    public bool hideInactive = false;
    public bool animateSmoothly = false;

    void Start()
    {
        Reposition();
    }

    // Places the children cell by cell from the grid's origin: along x then down (Horizontal) or down then along x (Vertical).
    public void Reposition()
    {
        List<Transform> list = new List<Transform>();
        foreach (Transform child in transform)
        {
            if (!hideInactive || child.gameObject.activeSelf)
            {
                list.Add(child);
            }
        }

        if (sorting == Sorting.Alphabetic)
        {
            list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        }

        for (int i = 0; i < list.Count; i++)
        {
            int line = maxPerLine > 0 ? i / maxPerLine : 0;
            int cell = maxPerLine > 0 ? i % maxPerLine : i;
            bool horizontal = arrangement == Arrangement.Horizontal;
            Vector3 pos = list[i].localPosition;
            pos.x = (horizontal ? cell : line) * cellWidth;
            pos.y = -(horizontal ? line : cell) * cellHeight;
            list[i].localPosition = pos;
        }
    }
}
