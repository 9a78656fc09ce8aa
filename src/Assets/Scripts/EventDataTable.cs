/*
 * An asset-menu ScriptableObject that exposes its serialized Event list; the getter hands back the
 * list itself.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu]
public class EventDataTable : ScriptableObject
{
	[SerializeField]
	private List<Event> eventData;

	public List<Event> EventData {
		get { return this.eventData; }
	}
}
