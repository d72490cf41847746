/*
 * An object an ObjectPool holds; the pool and the object itself track its life through PoolState.
 */
namespace IxmeLio.Xna
{
    public interface IPoolable
    {
        PoolState PoolState { get; set; }
    }
}
