/*
 * Base for UI components that show one prefab tile per item of Source inside a UIGrid. When
 * properties are committed, it discards the previous tiles and instantiates up to MaxQuantity new
 * ones under the grid. It then lets the subclass fill each tile through ApplyData with its item
 * and the whole sequence, and repositions the grid. Disabling the component destroys the tiles.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;

public abstract class TilingComponentBase<TData> : InvalidatingComponentBase
{
	public IEnumerable<TData> Source { get; set; }

	public IEnumerable<GameObject> Tiles { get; private set; }

	protected virtual int MaxQuantity
	{
		get
		{
			return int.MaxValue;
		}
	}

	[SerializeField]
	private UIGrid gridComponent;

	[SerializeField]
	private GameObject tilePrefab;

	protected TilingComponentBase()
	{
		this.Source = Enumerable.Empty<TData>();
		this.Tiles = Enumerable.Empty<GameObject>();
	}

	protected virtual void OnDisable()
	{
		this.RemoveChildren();
	}

	protected override void CommitProperties()
	{
		// A null Source is treated as empty and gives zero tiles.
		IEnumerable<TData> sequence = this.Source ?? Enumerable.Empty<TData>();
		// This binds the sequence as CreateTile's first argument so that Select can pass only the
		// item.
		Func<TData, GameObject> resolveData = DelegateHelper.Curry<IEnumerable<TData>, TData, GameObject>(this.CreateTile)(sequence);

		// Destroy is deferred to the end of the frame, so old tiles are detached first to keep
		// them out of this frame's Reposition. This detaches every child of the grid, not only
		// tracked tiles.
		this.gridComponent.transform.DetachChildren();
		this.RemoveChildren();
		// Take caps the count, e.g. 8 items with MaxQuantity 5 give 5 tiles. ToArray creates the
		// tiles once, because a lazy Select would instantiate them again on each enumeration of
		// Tiles.
		this.Tiles = sequence.Take(this.MaxQuantity).Select(resolveData).ToArray();
		this.gridComponent.Reposition();
	}

	private void RemoveChildren()
	{
		foreach (var tile in this.Tiles)
			GameObject.Destroy(tile);
	}

	private GameObject CreateTile(IEnumerable<TData> sequence, TData data)
	{
		var tile = GameObject.Instantiate(this.tilePrefab) as GameObject;

		tile.transform.SetParent(this.gridComponent.transform);
		// SetParent keeps the world transform by default, so local scale and position are reset
		// for the grid to lay out.
		tile.transform.localScale = Vector3.one;
		tile.transform.localPosition = Vector3.zero;
		this.ApplyData(tile, data, sequence);

		return tile;
	}

	protected abstract void ApplyData(GameObject tile, TData data, IEnumerable<TData> sequence);
}
