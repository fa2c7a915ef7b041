/*
 * Places a body on a BGCurve by a distance ratio from 0 to 1 and tints its image from a gradient
 * at that same ratio. MovePositionByOffset nudges the ratio directly, scaled by SpeedCurve and
 * clamped to the current day-time limits. SetObjectPosition picks those limits for a day time and
 * starts a coroutine that animates toward a target ratio. The coroutine takes the shortest of
 * three routes: straight, through 0 and round from 1, or through 1 and round from 0. Each new move
 * stops the running one, so only one animation writes CurrentDistanceRatio at a time.
 */
using KCalendar;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using BansheeGz.BGSpline.Components;
using System;
using BansheeGz.BGSpline.Curve;

[RequireComponent(typeof(LineRenderer))]
[RequireComponent(typeof(BGCurve))]
[Serializable]
public class HeaventlyBodiesMover : MonoBehaviour
{
    [SerializeField]
    private GameObject HeaventlyBody;
    [SerializeField]
    private Image HeaventlyBodyImage;
    public float CurrentDistanceRatio = 0;
    public float StateDistanceRatio = 0;
    public DayTime StateDayTime;

    public AnimationCurve SpeedCurve;
    public DayTimeClampValue CurrentClampValue;
    public Gradient ColorGradient;
    public List<DayTimeClampValue> ClampValues;

    private BGCurve _curve;
    private BGCurveBaseMath _curveBaseMath;

    /// <summary>
    /// Builds the curve math once, because every position update uses it, so moves must come after
    /// Awake.
    /// </summary>
    protected void Awake()
    {
        _curve = GetComponent<BGCurve>();
        _curveBaseMath = new BGCurveBaseMath(_curve);
    }

    public void MovePositionByOffset(float deltaOffset)
    {
        // The step scales with SpeedCurve at the current ratio; for example, a curve value of 0.5
        // and an offset of 0.1 move the ratio by 0.05.
        float curDistanceDelta = SpeedCurve.Evaluate(CurrentDistanceRatio) * deltaOffset;
        CurrentDistanceRatio += curDistanceDelta;
        // The limits come from the last SetObjectPosition call; the coroutine path does not apply
        // them.
        CurrentDistanceRatio = Mathf.Clamp(CurrentDistanceRatio, CurrentClampValue.MinValue, CurrentClampValue.MaxValue);
        UpdatePosition();
    }

    private void UpdatePosition()
    {
        HeaventlyBodyImage.material.color = ColorGradient.Evaluate(CurrentDistanceRatio);
        Vector3 position = _curveBaseMath.CalcPositionByDistanceRatio(CurrentDistanceRatio);
        HeaventlyBody.transform.position = position;
    }

    public void SetObjectPosition(float newPosition, DayTime stateDayTime)
    {
        StopPlayChangePosition();

        // First throws if no clamp entry matches this day time, and the old animation has already
        // been stopped by then.
        CurrentClampValue = ClampValues.First((obj => obj.DayTime.Equals(stateDayTime)));
        StateDayTime = stateDayTime;
        StateDistanceRatio = newPosition;
        StartCoroutine(MoveHeaventlyBodyByPath());
    }

    private IEnumerator MoveHeaventlyBodyByPath()
    {
        var chosenBodyPath = CalculateBodyPath();

        for (int i = 0; i < chosenBodyPath.PathLines.Length; i++)
        {
            var startPoint = chosenBodyPath.PathLines[i].Key;
            var endPoint = chosenBodyPath.PathLines[i].Value;
            // On wrapping routes the second leg starts at the opposite end of the curve, so the
            // body jumps there.
            CurrentDistanceRatio = startPoint;
            UpdatePosition();

            float time = 0;
            // Time grows by 2 per second, so each leg lasts about half a second whatever its
            // length. Lerp clamps its argument at 1, which makes the loop finish. A leg under 0.01
            // long is skipped.
            while (Math.Abs(CurrentDistanceRatio - endPoint) > 0.01f)
            {
                time += 2 * Time.deltaTime;
                CurrentDistanceRatio = Mathf.Lerp(startPoint, endPoint, time);
                UpdatePosition();
                yield return new WaitForEndOfFrame();
            }
        }
    }

    private HeaventlyBodyPath CalculateBodyPath()
    {
        var firstPath = new HeaventlyBodyPath(new[] {
            new KeyValuePair<float, float>(CurrentDistanceRatio, 0), 
            new KeyValuePair<float, float>(1, StateDistanceRatio) });
        var secondPath = new HeaventlyBodyPath(new[] {
            new KeyValuePair<float, float>(CurrentDistanceRatio, 1),
            new KeyValuePair<float, float>(0, StateDistanceRatio) });
        var thirdPath = new HeaventlyBodyPath(new[] {
            new KeyValuePair<float, float>(CurrentDistanceRatio, StateDistanceRatio) });
        // Example: current 0.9 and target 0.1 give 1.8 through 0, 0.2 through 1, and 0.8 straight,
        // so the route through 1 wins. On ties the straight route is preferred.
        var shortPath = firstPath.Lenght > secondPath.Lenght ? 
                        (secondPath.Lenght < thirdPath.Lenght ? secondPath : thirdPath) :
                        (firstPath.Lenght < thirdPath.Lenght ? firstPath : thirdPath);
        return shortPath;
    }

    public void StopPlayChangePosition()
    {
        StopAllCoroutines();
    }
}

/// <summary>
/// Route made of ordered legs, each running from its Key ratio to its Value ratio.
/// </summary>
public class HeaventlyBodyPath
{
    public HeaventlyBodyPath(KeyValuePair<float, float>[] pathLines)
    {
        PathLines = pathLines;
    }

    public KeyValuePair<float, float>[] PathLines;
    /// <summary>
    /// Sums only the spans of the legs, so the jump between legs adds nothing.
    /// </summary>
    public float Lenght
    {
        get
        {
            float lenght = 0;
            foreach (var path in PathLines)
            {
                lenght +=  Mathf.Abs(path.Key - path.Value);
            }
            return lenght;
        }
    }
}

[Serializable]
public struct DayTimeRatio
{
    public DayTime DayTime;
    public float RatioValue;

    public DayTimeRatio(DayTime dayTime, float ratioValue)
    {
        DayTime = dayTime;
        RatioValue = ratioValue;
    }

    public override bool Equals(object obj)
    {
        // Both fields must match.
        return DayTime.Equals(((DayTimeRatio) obj).DayTime) && RatioValue.Equals(((DayTimeRatio)obj).RatioValue);
    }
}
