/*
 * Recycles cars by name: GetCar reactivates a free car with that name or clones the matching
 * prefab, and ReleaseCar deactivates a car and moves it from the used list to the free list.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Keeps the cars, one prefab per name in WorldConst.CarsList: hands them out and takes them back.
/// </summary>
public class PoolContainer : MonoBehaviour
{
    public static PoolContainer Instance { get; private set; }

    [SerializeField] private List<CarMover> _carPrefabs;
    private readonly List<CarMover> _free = new List<CarMover>();
    private readonly List<CarMover> _used = new List<CarMover>();

    private void Awake()
    {
        Instance = this;
    }

    public CarMover GetCar(string name)
    {
        var car = _free.Find(n => n.name == name);
        if (car != null)
        {
            _free.Remove(car);
            car.gameObject.SetActive(true);
        }
        else
        {
            car = Instantiate(_carPrefabs.Find(n => n.name == name));
            // A clone's name differs from its prefab's, so it is reset for later free-list lookups
            // to match.
            car.name = name;
        }
        _used.Add(car);
        return car;
    }

    public void ReleaseCar(CarMover car)
    {
        car.gameObject.SetActive(false);
        _used.Remove(car);
        _free.Add(car);
    }

    public void ReleaseAllCars()
    {
        // Works on a copy because ReleaseCar removes from _used.
        foreach (var car in _used.ToList())
        {
            ReleaseCar(car);
        }
    }
}
