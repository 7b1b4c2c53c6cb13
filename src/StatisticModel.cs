using UnityEngine;
using System;

#region HELP_TXT
//Model for storing player statistics
#endregion
[System.Serializable]
public class StatisticModel
{
//UnicId for saving progress
public string UnicId;
//Best player score
public int BestScore; 
//Sum of player scores
public int TotalScore;
//Total number of jumps
public int TotalJumps;
//number of attempts to be killed
public int DeathCount; 
//How many perfect jumps were there (and exactly, the edge of the cube touches the edge of the tower)
public int PerfectJumpTotal;
//Sum of perfect jumps for one game
public int PerfectJumpPerGame;
//Perfect combo, 5 jumps in a row, perfect consistently
public int PerfectJumpCombo;
//How many jumps over the tower
public int JumpOverTowerTotal;
//Summa of tower jump for one game
public int JumpOverTowerPerGame;

}//class StatisticModel
