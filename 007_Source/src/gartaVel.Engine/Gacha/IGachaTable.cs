/*
 * A table of weighted items from which one is drawn at random.
 */
namespace gartaVel.Engine.Gacha
{
    public interface IGachaTable<T>
    {
        void AddItem(T item, int frequency);
        T SelectRandomItem();
    }
}
