/*
 * An asset-menu ScriptableObject that holds serialized Schedule and GameOrder lists, each exposed
 * by a getter-only property.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu]
public class SystemTable : ScriptableObject
{
	[SerializeField]
	private List<Schedule> schedule;

	[SerializeField]
	private List<GameOrder> order;

	public List<Schedule> Schedule {
		get { return this.schedule; }
	}

	public List<GameOrder> Order {
		get { return this.order; }
	}
}
