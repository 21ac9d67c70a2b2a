using System;using UnityEngine;[Serializable]public class enemy{public GameObject Wolf;}
