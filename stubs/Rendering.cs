// Stand-in for UnityEngine.Rendering.SortingGroup: keeps the sorting order (there is no renderer to sort).
namespace UnityEngine.Rendering
{
    public sealed class SortingGroup : Behaviour
    {
        public int sortingOrder;
    }
}
