/*
 * Two-state mode, Open or Closed, for prefab hiding.
 */
namespace PrefabEvolution
{
    public enum PrefabHideMode
    {
        Open,
        Closed
    }
}
