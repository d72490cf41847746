/*
 * Life states of a pooled object. Free is where a new or released item starts; ObjectPool.Get
 * hands out any item that is neither Active nor Alive.
 */
namespace IxmeLio.Xna
{
    public enum PoolState
    {
        Free,
        /// <summary>In play: updated and drawn.</summary>
        Active,
        /// <summary>Taken but not in play (lobby ships).</summary>
        Alive,
        /// <summary>Done; the owner releases it on its next update.</summary>
        Releasing,
        Reserved,
        Markedforclear,
        Pooled
    }
}
