/*
 * Plain holder pairing a player name with an integer score.
 */
using UnityEngine;

public class RecordModel
{
	public string Name;
	public int Score;
}
