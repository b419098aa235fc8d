/*
 * Serializable version records: a named list of entries, each with a path, name, version string
 * and load flag.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class VersionParam
{
	public string path;
	public string name;
	public string ver;

	public bool is_load = false;

	public VersionParam Clone()
	{
		VersionParam v = (VersionParam)this.MemberwiseClone();
		return(v);
	}
}

[Serializable]
public class VersionData
{
	public string name;
	public List<VersionParam> list = new List<VersionParam>();

	public VersionData Clone()
	{
		// Each entry is cloned too, so changing the clone's list or its entries leaves the
		// original untouched.
		VersionData vd = (VersionData)this.MemberwiseClone();

		vd.list = new List<VersionParam>();
		foreach(VersionParam vp in list) {
			vd.list.Add(vp.Clone());
		}
		return(vd);
	}
	public void Clear()
	{
		name = string.Empty;
		list.Clear();
	}
}
