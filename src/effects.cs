using System;using UnityEngine;[Serializable]public class effects{public GameObject Hit;public GameObject Davo;public GameObject Da_no;}
