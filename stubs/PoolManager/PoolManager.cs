// Stand-in for the PoolManager plug-in (PathologicalGames): the registry of spawn pools by name.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        // An unknown pool name throws KeyNotFoundException.
        public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();

        static PoolManager()
        {
            SceneLoop.Resetting += () => Pools.Clear();
        }
    }
}
