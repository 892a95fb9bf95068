/*
 * Two training trigger kinds: Time as 0 and Action as 1.
 */
using System;

public enum TrainingTrigerType
{
	Time,
	Action
}
