namespace ChickenRoad.Const
{
    /// <summary>
    /// A direction along a leg, used as a sign.
    /// </summary>
    public enum Direction
    {
        Negative = -1,
        Zero = 0,
        Positive = 1
    }
}
