/*
 * An asset-menu ScriptableObject that wraps one serialized Team and exposes it through a
 * getter-only property.
 */
using UnityEngine;

[CreateAssetMenu]
public class PlayerDataTable : ScriptableObject
{
	[SerializeField]
	private Team team;

	public Team Team {
		get { return this.team; }
	}
}
