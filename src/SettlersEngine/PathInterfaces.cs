/*
 * Pathfinding contracts: objects with a settable integer index, and nodes reporting walkability.
 */
using System;

namespace SettlersEngine
{
    public interface IIndexedObject
    {
        int Index { get; set; }
    }

    public interface IPathNode
    {
        bool IsWalkable();
    }
}
