using UnityEngine;
using HutongGames.PlayMaker;
