using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The row of chicken icons, one per chicken; the current chicken's icon is highlighted.
/// </summary>
public class PickCharacter : MonoBehaviour
{
    [SerializeField] private List<ButtonColorHelper> _icons;

    public void UpdateIconsState()
    {
        for (int i = 0; i < _icons.Count; i++)
        {
            _icons[i].Select = i == Player.Instance.CurrentChicken;
        }
    }
}
