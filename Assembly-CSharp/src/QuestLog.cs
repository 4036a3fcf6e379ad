/*
 * Maps every QuestLogItem value to a checked flag that starts as false. Checking a quest sets its
 * flag and logs it; nothing clears a flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class QuestLog
{
    private Dictionary<QuestLogItem, bool> _questLogDictionary;

    public QuestLog()
    {
        _questLogDictionary = new Dictionary<QuestLogItem, bool>();

        var values = Enum.GetValues(typeof(QuestLogItem));
        foreach (var value in values)
        {
            _questLogDictionary.Add((QuestLogItem)value, false);
        }
    }

    public void CheckQuest(QuestLogItem q)
    {
        _questLogDictionary[q] = true;
        Debug.Log(string.Format("{0} was checked in the quest log.", q));
    }

    public bool IsChecked(QuestLogItem q)
    {
        // Every enum value was added in the constructor, so any defined QuestLogItem has an entry
        // here.
        return _questLogDictionary[q];
    }
}
