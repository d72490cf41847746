/*
 * A fixed set of objects built all at once, so they can be loaded up front and reused without
 * allocating during play.
 */
namespace IxmeLio.Xna
{
    public class ObjectPool<T> where T : class, IPoolable, new()
    {
        public readonly T[] Items;
        public readonly int Capacity;

        public ObjectPool(int capacity)
        {
            this.Capacity = capacity;
            this.Items = new T[capacity];
            for (int i = 0; i < capacity; i++)
            {
                this.Items[i] = new T();
            }
        }

        /// <summary>
        /// The first item that is neither Active nor Alive, or null when all are in use. The
        /// caller sets its state.
        /// </summary>
        public T Get()
        {
            for (int i = 0; i < this.Capacity; i++)
            {
                if (this.Items[i].PoolState != PoolState.Active && this.Items[i].PoolState != PoolState.Alive)
                {
                    return this.Items[i];
                }
            }
            return null;
        }

        public void Release(int index)
        {
            this.Items[index].PoolState = PoolState.Free;
        }

        public void Release(T item)
        {
            item.PoolState = PoolState.Free;
        }

        public void ReleaseAll()
        {
            for (int i = 0; i < this.Capacity; i++)
            {
                this.Items[i].PoolState = PoolState.Free;
            }
        }
    }
}
