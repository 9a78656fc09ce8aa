/*
 * An asset-menu ScriptableObject that holds two serialized Help lists, helpData and moreData, each
 * exposed by a getter-only property.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu]
public class HelpDataTable : ScriptableObject
{
	[SerializeField]
	private List<Help> helpData;

	[SerializeField]
	private List<Help> moreData;

	public List<Help> HelpData {
		get { return this.helpData; }
	}

	public List<Help> MoreData {
		get { return this.moreData; }
	}
}
