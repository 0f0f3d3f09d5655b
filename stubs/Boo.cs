// Stand-in for Boo.Lang's list, which the game uses as a plain list.
namespace Boo.Lang
{
    public class List<T> : System.Collections.Generic.List<T>
    {
    }
}
