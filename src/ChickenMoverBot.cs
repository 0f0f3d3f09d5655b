/*
 * Computer-controlled chicken that decides at intervals whether to advance or retreat by
 * simulating car motion against its own. On each decision it picks a forward target ahead on the
 * current leg and a fallback target behind it. It converts each distance into a time at its own
 * Speed and asks IsCollide for the earliest predicted overlap with any car in
 * GameController.Instance.Cars. The result chooses between MoveForward and MoveBack. Between
 * decisions the only action is stopping while retreating near the forward target.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ChickenRoad.Const;
using UnityEngine;

public class ChickenMoverBot : ChickenMover
{
    /// <summary>
    /// Countdown to the next decision, refilled from GameController so the bot does not re-plan
    /// every frame.
    /// </summary>
    private float _controlDelay;
    private List<AreaInfo> _botData;

    internal class ColInfo
    {
        public float t1;
        public float t2;
        public float tc1;
        public float tc2;
        public Rect rect;
        public string name;
    }

    internal class AreaInfo
    {
        public Direction dir;
        public float posMin;
        public float posMax;
        public int roadID;
    }

    public ChickenMoverBot()
    {
        _botData = new List<AreaInfo>
        {
            new AreaInfo { dir = Direction.Positive, posMin = -11.4f, posMax = -5.2f, roadID = 2},
            new AreaInfo { dir = Direction.Positive, posMin = -5.2f, posMax = 0.0f, roadID = 3},
            new AreaInfo { dir = Direction.Positive, posMin = 0.0f, posMax = 5.2f, roadID = 1},
            new AreaInfo { dir = Direction.Positive, posMin = 5.2f, posMax = 11.4f, roadID = 0},
            new AreaInfo { dir = Direction.Negative, posMin = 5.2f, posMax = 11.4f, roadID = 0},
            new AreaInfo { dir = Direction.Negative, posMin = 0.0f, posMax = 5.2f, roadID = 1},
            new AreaInfo { dir = Direction.Negative, posMin = -5.2f, posMax = 0.0f, roadID = 3},
            new AreaInfo { dir = Direction.Negative, posMin = -11.4f, posMax = -5.2f, roadID = 2},
        };
    }

    public override void OnInit()
    {
        Speed = Settings.Instance.BotSpeed;
        _controlDelay = GameController.Instance.GetBotControlDelay();
        var animator = GetComponentInChildren<Animator>();
        // Each bot starts its animation at a random point, so bots spawned together are not in
        // step.
        animator.ForceStateNormalizedTime(UnityEngine.Random.Range(0f, 1f));
    }
    
    public override void OnControl()
    {
        // For example, on the leg 0 to 11.4 at x = 3 (PathPosition about 0.26), destX is the
        // midpoint 5.7 and destX2 is the leg start 0. Past the midpoint, destX becomes 11.4 and
        // destX2 becomes 5.7.
        var destX = PathPosition > 0.5f ? CurrPath.posTo : (CurrPath.posTo + CurrPath.posFrom) / 2;
        var destX2 = PathPosition <= 0.5f ? CurrPath.posFrom : (CurrPath.posTo + CurrPath.posFrom) / 2;

        // While retreating within 0.5 of the forward target, such as just short of the midpoint,
        // the bot halts instead of backing further.
        if (Direction == Direction.Negative)
        {
            if (Math.Abs(destX - transform.position.x) < 0.5f)
            {
                Stop();
            }
        }

        _controlDelay -= Time.deltaTime;
        if (_controlDelay > 0)
        {
            return;
        }
        _controlDelay = GameController.Instance.GetBotControlDelay();
        // Seconds to reach each target at the bot's own speed. For example, 2.7 units at Speed 3
        // takes 0.9 s.
        var checkTime = Math.Abs((destX - transform.position.x) / Speed);
        var checkTime2 = Math.Abs((destX2 - transform.position.x) / Speed);
        // MaxValue means no hit was predicted within checkTime.
        var nearestCollisionTime = Single.MaxValue;
        foreach (var car in GameController.Instance.Cars)
        {
            if (IsCollide(car, checkTime, out var collisionTime))
            {
                if (collisionTime < nearestCollisionTime)
                {
                    nearestCollisionTime = collisionTime;
                }
            }
        }
        // No hit before the forward target means advance. A hit that comes later than the time to
        // fall back and later than the next decision also means advance, because the next tick can
        // still reverse. Otherwise the bot retreats.
        if (nearestCollisionTime > checkTime)
        {
            MoveForward();
        }
        else if (nearestCollisionTime > checkTime2 && nearestCollisionTime > _controlDelay)
        {
            MoveForward();
        }
        else
        {
            MoveBack();
        }
    }
    
    /// <summary>
    /// Moves both rectangles in 0.1 s steps up to checkTime and returns the first overlap time. For
    /// example, checkTime 0.35 tests t = 0.1, 0.2 and 0.3. The bot is moved as if advancing along
    /// the leg, whatever its current Direction.
    /// </summary>
    private bool IsCollide(CarMover car, float checkTime, out float timeToCollide)
    {
        Rect r = CollisionRect;
        Rect c = car.CollisionRect;
        for (float t = 0.1f; t <= checkTime; t += 0.1f)
        {
            r.position += new Vector2(0, 0.1f * Speed * (int) CurrPath.dir);
            // Each car is shifted by its own Speed along the rect's x axis, which is world z.
            c.position -= new Vector2(0.1f * car.Speed, 0);
            if (r.Overlaps(c))
            {
                timeToCollide = t;
                return true;
            }
        }
        timeToCollide = 0;
        return false;
    }

    /// <summary>
    /// Ground footprint of this object's BoxCollider, taken from its four rotated world-space
    /// corners. Rect x is negated world z and rect y is world x, so the bot's motion along x
    /// becomes motion along rect y.
    /// </summary>
    public Rect CollisionRect
    {
        get
        {
            var col = gameObject.GetComponent<BoxCollider>();
            var points = new[]
            {
                transform.TransformPoint(col.center.x + col.size.x / 2, col.center.y, col.center.z + col.size.z / 2),
                transform.TransformPoint(col.center.x + col.size.x / 2, col.center.y, col.center.z - col.size.z / 2),
                transform.TransformPoint(col.center.x - col.size.x / 2, col.center.y, col.center.z + col.size.z / 2),
                transform.TransformPoint(col.center.x - col.size.x / 2, col.center.y, col.center.z - col.size.z / 2),
            };
            return Rect.MinMaxRect(
                points.Min(p => -p.z),
                points.Min(p => p.x),
                points.Max(p => -p.z),
                points.Max(p => p.x)
            );
        }
    }

    private bool IsCarNear(GameObject car)
    {
        var rect = GetCollisionRect(car);
        return transform.position.z > rect.xMin && transform.position.z < rect.xMax;
    }
    
    /// <summary>
    /// Builds the rect from position plus collider center and size, ignoring rotation and scale.
    /// World z maps to rect x and world x to rect y.
    /// </summary>
    private Rect GetCollisionRect(GameObject obj)
    {
        var col = obj.GetComponent<BoxCollider>();
        return new Rect(
            obj.transform.position.z + col.center.z - col.size.z / 2,
            obj.transform.position.x + col.center.x - col.size.x / 2,
            col.size.z,
            col.size.x
        );
    }
}
