/*
 * Serializable daily reward list; each entry ties a day index to a reward type, a currency amount
 * and a skin code.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class DailyModel
{
    public List<DailyItem> DailyItemsList = new List<DailyItem>();
}

[System.Serializable]
public class DailyItem
{
    public int DayIndex;
    public DailyItemSettings.DailyTypes DailyType;
    public int Currency;
    public string SkinCode;
}
