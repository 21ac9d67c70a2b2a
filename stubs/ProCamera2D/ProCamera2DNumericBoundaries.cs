// Stand-in for the ProCamera2D camera plug-in's numeric boundaries: plain values.
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public class ProCamera2DNumericBoundaries : MonoBehaviour
    {
        public float BottomBoundary;
        public float LeftBoundary;
        public float RightBoundary;
        public float TopBoundary;
    }
}
