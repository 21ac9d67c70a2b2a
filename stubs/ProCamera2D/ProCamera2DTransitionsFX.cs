// Stand-in for the ProCamera2D camera plug-in's screen transitions: records the last transition, draws nothing.
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public class ProCamera2DTransitionsFX : MonoBehaviour
    {
        // "Enter" or "Exit" after the first transition, null before.
        public string LastTransition;

        public void TransitionEnter()
        {
            LastTransition = "Enter";
        }

        public void TransitionExit()
        {
            LastTransition = "Exit";
        }
    }
}
