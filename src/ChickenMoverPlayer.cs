/*
 * Steers the player's chicken: holding the primary mouse button advances it, and releasing makes
 * it walk back until it reaches the current leg's start, where it stops.
 */
using ChickenRoad.Const;
using UnityEngine;

public class ChickenMoverPlayer : ChickenMover
{
    public ChickenMoverPlayer()
    {
    }

    public override void OnInit()
    {
        transform.position = new Vector3(CurrPath.posFrom, 0, 0);
        Speed = Settings.Instance.PlayerSpeed;
        CreateAvatar(GameController.Instance.ChickedData.Find(n => n.charID == Player.Instance.CurrentChicken).chikenPrefab);
    }
    
    public override void OnControl()
    {
        if (Input.GetMouseButton(0))
        {
            MoveForward();
        }
        else if (IsBeginWP())
        {
            Stop();
        }
        else
        {
            MoveBack();
        }
    }
}
