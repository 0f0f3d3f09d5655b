using System.Collections.Generic;
using System.Linq;
using ChickenRoad.Const;
using UnityEngine;

/// <summary>
/// The match: starts the player's chicken and the bots, sends cars down the four roads, and
/// answers the HUD's questions.
/// </summary>
public class GameController : MonoBehaviour
{
    public static GameController Instance { get; private set; }

    public Camera Camera;
    public bool Pause;
    [SerializeField] private PlayerInformation _playerInformation;
    [SerializeField] private ChickenMoverPlayer _player;
    [SerializeField] private ChickenMoverBot _botPrefab;
    [SerializeField] private UiController _uiController;

    /// <summary>
    /// Road centres along x by road id, as in ChickenMoverBot's table. Roads 0 and 1 drive
    /// towards +z, roads 2 and 3 towards -z.
    /// </summary>
    private static readonly float[] RoadX = { 8.3f, 2.6f, -8.3f, -2.6f };
    /// <summary>
    /// Cars start this far from z = 0 and are handed back past it on the other side.
    /// </summary>
    private const float RoadEnd = 30f;
    private const float BotSpacing = 1.5f;

    private readonly List<ChickenMover> _chickens = new List<ChickenMover>();
    private readonly List<CarMover> _cars = new List<CarMover>();
    private readonly float[] _nextCarTime = new float[4];

    public List<Chicken> ChickedData => _playerInformation.characterClass.availableChikens;
    public List<CarMover> Cars => _cars;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        _player.OnInit();
        _chickens.Add(_player);
        var avatars = ChickedData.Where(n => n.available).ToList();
        for (int i = 0; i < Settings.Instance.BotsCount; i++)
        {
            var bot = Instantiate(_botPrefab, new Vector3(0, 0, (i + 1) * BotSpacing), Quaternion.identity);
            bot.CreateAvatar(avatars[Random.Range(0, avatars.Count)].chikenPrefab);
            bot.Name = "Bot " + (i + 1);
            bot.OnInit();
            _chickens.Add(bot);
        }
        foreach (var chicken in _chickens)
        {
            chicken.OnCarCollision = () => OnCarCollision(chicken);
        }
    }

    private void OnCarCollision(ChickenMover chicken)
    {
        chicken.Alive = false;
        if (chicken == _player)
        {
            _uiController.AnimateDeath();
        }
        else
        {
            _uiController.AddToLog(chicken.Name);
        }
    }

    private void Update()
    {
        if (Pause)
        {
            return;
        }
        for (int road = 0; road < RoadX.Length; road++)
        {
            if (Time.time < _nextCarTime[road])
            {
                continue;
            }
            _nextCarTime[road] = Time.time + Random.Range(Settings.Instance.CarSpawnDelay.Min, Settings.Instance.CarSpawnDelay.Max);
            var sign = road < 2 ? 1 : -1;
            var car = PoolContainer.Instance.GetCar(WorldConst.CarsList[Random.Range(0, WorldConst.CarsList.Count)]);
            car.transform.position = new Vector3(RoadX[road], 0, -sign * RoadEnd);
            car.transform.rotation = Quaternion.Euler(0, sign > 0 ? 0 : 180, 0);
            car.Speed = sign * Random.Range(Settings.Instance.CarSpeed.Min, Settings.Instance.CarSpeed.Max);
            _cars.Add(car);
        }
        foreach (var car in _cars.Where(n => Mathf.Abs(n.transform.position.z) > RoadEnd).ToList())
        {
            _cars.Remove(car);
            PoolContainer.Instance.ReleaseCar(car);
        }
    }

    public float GetBotControlDelay()
    {
        return Random.Range(Settings.Instance.BotControlDelay.Min, Settings.Instance.BotControlDelay.Max);
    }

    public int GetAliveChickens()
    {
        return _chickens.Count(n => n.Alive);
    }

    public int GetTotalChickens()
    {
        return _chickens.Count;
    }

    public int GetPlayerPos()
    {
        return 1 + _chickens.Count(n => n.Score > _player.Score);
    }

    /// <summary>
    /// Each leg crosses two roads; a chicken's Score starts at 1 before it has moved.
    /// </summary>
    public int GetPlayerRoadsCrossed()
    {
        return (int)((_player.Score - 1) * 2);
    }
}
