/*
 * Keeps one cell per value under a `UITable`. It reuses existing cells, creates new ones from the
 * prefab when there are more values, destroys extras, then repositions the table. `cells` is
 * created in `Awake`, so `Set` must run after `Awake`.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// テーブルコンテナ.
/// </summary>
[RequireComponent(typeof(UITable))]
public class TableContainer : MonoBehaviour
{
	[SerializeField]private GameObject cellPrefab;

	UITable table;

	List<TableCell> cells;

	void Awake()
	{
		table = GetComponent<UITable>();
		cells = new List<TableCell>();
	}

	public void Set<CELL_TYPE, VALUE_TYPE>( List<VALUE_TYPE> values )where CELL_TYPE:TableCell
	{
		// A null list counts as empty, so every cell is destroyed.
		if(values == null)values = new List<VALUE_TYPE>();
		for( int i = 0; i < values.Count; i++ )
		{
			if( i >= cells.Count )
			{
				//足りないセルを作る
				var go = (GameObject)Object.Instantiate(cellPrefab);
				go.transform.parent = table.transform;
				go.transform.localPosition = Vector3.zero;
				go.transform.localScale = Vector3.one;
				go.name = cellPrefab.name + i.ToString("_000");
				// `CELL_TYPE` must be on the prefab's root object.
				var cell = go.GetComponent<CELL_TYPE>();
				cell.SetTable(table);
				cells.Add(cell);
			}
			cells[i].Set(values[i]);
		}
		for( int i = values.Count; i < cells.Count; i++ )
		{
			//要らない分を削除する
			Object.Destroy(cells[i].gameObject);
			// `i--` makes up for `RemoveAt` shifting the list. For example, with 5 cells and 3
			// values, index 3 is removed twice.
			cells.RemoveAt(i--);
		}
		//再表示する
		table.Reposition();
	}
}
