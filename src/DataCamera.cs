using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Camera bounds of each level; level 1 is ListBoundaries[0].
/// </summary>
[CreateAssetMenu]
public class DataCamera : ScriptableObject
{
    public List<Boundaries> ListBoundaries = new List<Boundaries>();

    [Serializable]
    public class Boundaries
    {
        public float Bot;
        public float Left;
        public float Right;
        public float Top;
    }
}
