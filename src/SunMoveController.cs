/*
 * Extends the mover with a protected day-time SetObjectPosition overload that does nothing.
 */
using System;
using BansheeGz.BGSpline.Curve;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class SunMoveController : HeaventlyBodiesMover
{
    protected void SetObjectPosition(DayTime dayTime)
    {

    }
}
