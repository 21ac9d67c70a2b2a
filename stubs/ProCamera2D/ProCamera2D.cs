// Stand-in for the ProCamera2D camera plug-in: the camera's x follows its first target's x; no rendering.
using System.Collections.Generic;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public class CameraTarget
    {
        public Transform TargetTransform;
    }

    public class ProCamera2D : MonoBehaviour
    {
        public List<CameraTarget> CameraTargets = new List<CameraTarget>();
        public bool FollowHorizontal = true;
        public float HorizontalFollowSmoothness;

        void Update()
        {
            if (!FollowHorizontal || CameraTargets.Count == 0 || CameraTargets[0].TargetTransform == null)
                return;
            Vector3 pos = transform.position;
            pos.x = CameraTargets[0].TargetTransform.position.x;
            transform.position = pos;
        }
    }
}
