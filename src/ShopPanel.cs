/*
 * Holds a scroll view of shop items and scrolls it to the left edge at start.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopPanel : MonoBehaviour {
    [SerializeField] private ScrollRect _scrollRect;
    [SerializeField] private Transform _itemsHolder;
    public Transform ItemsHolder => _itemsHolder;

    private void Start() {
        _scrollRect.horizontalNormalizedPosition = 0;
    }
}
