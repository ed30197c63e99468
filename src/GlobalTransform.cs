using System;
using DaikonForge.Tween;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Declares an empty singleton component with no members of its own.
/// </summary>
public class GlobalTransform : Singleton<GlobalTransform>
{
}
