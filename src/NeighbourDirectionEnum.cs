/*
 * Serializable enum of six directions numbered 0 to 5, with None as -1.
 */
using System;

[Serializable]
public enum NeighbourDirectionEnum
{
	None = -1,
	Top = 0,
	Bottom = 1,
	Left = 2,
	Right = 3,
	Front = 4,
	Back = 5
}
