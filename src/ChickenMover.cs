/*
 * Base behaviour for a chicken that crosses the road back and forth along x in four legs: out to
 * the middle, on to the far side, back to the middle, then back home. Each unpaused, living frame,
 * Update moves the chicken along its facing by Direction and Speed and clamps it at the leg's
 * start. When it passes the leg's end, Update advances to the next leg, turns and stops the
 * chicken, and counts a waypoint. Subclasses supply OnInit and OnControl, and OnControl steers
 * only through MoveForward, MoveBack and Stop. Score combines waypoints passed with progress on
 * the current leg.
 */
using System;
using ChickenRoad;
using ChickenRoad.Const;
using ChickenRoad.Utils;
using UnityEngine;

public abstract class ChickenMover : MonoBehaviour
{
    public CameraController _cameraController;
    public Direction Direction = Direction.Zero;
	public float Speed;
    /// <summary>
    /// rotateCam is read from the leg being entered, so the camera turns whenever the chicken
    /// reaches x = 0, in either direction.
    /// </summary>
    private CycledArray<PathData> _path = new CycledArray<PathData>(new PathData[] {
        new PathData {dir = Direction.Positive, posFrom = -11.4f, posTo =  0.0f, rotateCam = false,},
        new PathData {dir = Direction.Positive, posFrom =  0.0f, posTo = 11.4f, rotateCam = true,},
        new PathData {dir = Direction.Negative, posFrom =  11.4f, posTo = 0.0f, rotateCam = false,},
        new PathData {dir = Direction.Negative, posFrom =  0.0f, posTo = -11.4f, rotateCam = true,},
    });

    private Vector3 _defaultPosition;
    private int _wayPointsPassed = 0;
    private TMPro.TextMeshPro _nameText;
    private Animator _animator;
    private bool _alive;
    private readonly int SpeedId = Animator.StringToHash("Speed");
    private readonly int MovingId = Animator.StringToHash("Moving");
    private readonly int DeathId = Animator.StringToHash("Death");

    /// <summary>
    /// Setting Alive also drives the death animation and toggles every BoxCollider on this object
    /// and its children, so a dead chicken stops colliding.
    /// </summary>
    public bool Alive
    {
        get { return _alive; }
        set
        {
            _alive = value;
            if (_animator != null)
            {
                _animator.SetBool(DeathId, !value);
            }
            var cols = gameObject.GetComponentsInChildren<BoxCollider>();
            foreach (var col in cols)
            {
                col.enabled = value;
            }
        }
    }

    /// <summary>
    /// For example, 3 waypoints passed and 40% of the current leg covered gives 3.4.
    /// </summary>
    public float Score => _wayPointsPassed + PathPosition;

    public string Name
    {
        get => _nameText.text;
        set
        {
            if (_nameText == null)
            {
                _nameText = GetComponentInChildren<TMPro.TextMeshPro>();
            }
            if (_nameText != null)
            {
                _nameText.text = value;
                // An empty name hides the label. Each assignment also picks a random light colour,
                // with every channel between 0.5 and 1.
                _nameText.enabled = value != string.Empty;
                _nameText.color = new Color(UnityEngine.Random.Range(0.5f, 1f), UnityEngine.Random.Range(0.5f, 1f),
                    UnityEngine.Random.Range(0.5f, 1f));
            }
        }
    }

    private void Start()
    {
        _nameText = GetComponentInChildren<TMPro.TextMeshPro>();
        _defaultPosition = transform.position;
        Reset();
    }

    private void Update()
    {
        if (_nameText != null)
        {
            // The label copies the camera's rotation so it faces the viewer, even while paused or
            // dead.
            _nameText.transform.rotation = GameController.Instance.Camera.transform.rotation;
        }
        if (GameController.Instance.Pause || !Alive)
        {
            return;
        }
        transform.position += transform.forward * (float)Direction * Speed * Time.deltaTime;
        // Backing past the leg's start clamps x to posFrom, whichever way the leg runs. For
        // example, on the leg 11.4 to 0, x = 11.6 is pulled back to 11.4.
        if (transform.position.x < _path.current.posFrom && _path.current.posFrom < _path.current.posTo ||
            transform.position.x > _path.current.posFrom && _path.current.posFrom > _path.current.posTo)
        {
            transform.position = new Vector3(_path.current.posFrom, transform.position.y, transform.position.z);
        }
        // Passing posTo in the leg's direction ends the leg. x is not snapped here, so later
        // frames handle any overshoot.
        if (transform.position.x > _path.current.posTo && _path.current.posFrom < _path.current.posTo ||
            transform.position.x < _path.current.posTo && _path.current.posFrom > _path.current.posTo)
        {
            _path.next();
            OnReachWP();
        }

        OnControl();
        if (_animator != null)
        {
            // The Speed parameter is positive only while moving Positive; it is negated when
            // backing up and when stopped.
            _animator.SetFloat(SpeedId, Speed * (Direction == Direction.Positive ? 1 : -1));
            _animator.SetBool(MovingId, Direction != Direction.Zero);
        }
    }

    public abstract void OnInit();

    public abstract void OnControl();

    protected void MoveForward()
    {
        Direction = Direction.Positive;
    }

    protected void MoveBack()
    {
        Direction = Direction.Negative;
    }

    protected void Stop()
    {
        Direction = Direction.Zero;
    }

    /// <summary>
    /// Faces the chicken along the new leg, yaw 90 for Positive legs and 270 for Negative, and
    /// halts it, so OnControl must set a direction again.
    /// </summary>
    private void OnReachWP()
    {
        transform.rotation = Quaternion.Euler(0, _path.current.AvatarEngle, 0);
        Direction = Direction.Zero; 
        if (_cameraController && _path.current.rotateCam)
        {
            _cameraController.Rotate();
        }
        _wayPointsPassed++;
    }

    /// <summary>
    /// The counter is cleared before OnReachWP increments it, so a reset chicken starts with one
    /// waypoint counted and Score begins at 1.
    /// </summary>
    public void Reset()
    {
        _path.Reset();
        transform.position = new Vector3(_path.current.posFrom, transform.position.y, transform.position.z);
        _wayPointsPassed = 0;
        OnReachWP();
        if (_cameraController)
        {
            _cameraController.Reset();
        }
        Alive = true;
        Direction = Direction.Zero;
        if (_animator != null)
        {
            _animator.SetFloat(SpeedId, Speed * (Direction == Direction.Positive ? 1 : -1));
            _animator.SetBool(MovingId, Direction != Direction.Zero);
        }
    }

    /// <summary>
    /// Uses exact float equality, which holds after the clamp or Reset has set x to posFrom.
    /// </summary>
    protected bool IsBeginWP()
    {
        return _path.current.posFrom == transform.position.x;
    }

    /// <summary>
    /// Spawns the model as a child and keeps its Animator. It then copies the first BoxCollider
    /// found in the hierarchy onto a new collider on this object and disables the original. This
    /// way the root receives OnCollisionEnter, and its collider is the one CollisionRect reads.
    /// </summary>
    public void CreateAvatar(GameObject obj)
    {
        var avatar = Instantiate(obj, transform, false);
        _animator = avatar.GetComponent<Animator>();
        var boxCollider = GetComponentInChildren<BoxCollider>();
        var collider = gameObject.AddComponent<BoxCollider>();
        collider.center = boxCollider.center;
        collider.size = boxCollider.size;
        boxCollider.enabled = false;
    }

    public Action OnCarCollision { get; set; }

    /// <summary>
    /// A car hit on a leg that starts at the middle mirrors the model on x first. OnCarCollision
    /// must be assigned, or invoking it throws.
    /// </summary>
    private void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.CompareTag("Car"))
        {
            if (_path.current.rotateCam)
            {
                this.transform.localScale = new Vector3(-1f, 1f, 1f);
            }
            OnCarCollision();
        }
    }
    
    internal class PathData
    {
        public Direction dir;
        public float posFrom;
        public float posTo;
        public bool rotateCam;
        public float AvatarEngle => dir == Direction.Negative ? 270 : 90;
    }
    internal PathData CurrPath => _path.current;

    /// <summary>
    /// Fraction of the current leg covered. For example, on the leg 0 to 11.4, x = 2.85 gives 0.25.
    /// </summary>
    internal float PathPosition => Math.Abs(transform.position.x - _path.current.posFrom)/Math.Abs(_path.current.posTo - _path.current.posFrom);
}
