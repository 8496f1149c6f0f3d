/*
 * Declares the kinds of score and the two time display formats, each starting at zero.
 */
using UnityEngine;
using GameToolkit.Localization;

public enum ScoreType
{
    BestScore = 0,
    BestTime,
    TotalScore,
}

public enum TimeFormat
{
    MinutesSeconds = 0,
    HoursMinutesSeconds,
}
