/*
 * Bundles a member's index, player and chosen group for a button callback.
 */
using UnityEngine;

public class SelectedGroup
{
	public Player player{ get; set; }

	public int memberIndex{ get; set; }

	public  int groupNo{ get; set; }
}
