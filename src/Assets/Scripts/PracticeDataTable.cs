/*
 * An asset-menu ScriptableObject that exposes its serialized Practice list; the getter hands back
 * the list itself.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu]
public class PracticeDataTable : ScriptableObject
{
	[SerializeField]
	private List<Practice> practices;

	public List<Practice> Practices {
		get { return this.practices; }
	}
}
