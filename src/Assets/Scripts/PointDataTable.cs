/*
 * An asset-menu ScriptableObject that wraps one serialized Point and exposes it through a
 * getter-only property.
 */
using UnityEngine;

[CreateAssetMenu]
public class PointDataTable : ScriptableObject
{
	[SerializeField]
	private Point points;

	public Point Points {
		get { return this.points; }
	}
}
