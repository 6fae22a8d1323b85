using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using InControl;
using Staple;
using WandWars;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace WandWars
{
	public class Pathfinding : SingletonBehaviour<Pathfinding>
	{
		public NodeGraph NodeGraph { get; set; }
		public Vector3? FindRandomLocation() { throw new NotImplementedException(); }
	}

	public class NodeGraph
	{
		public Node GetNode(Vector2 position) { throw new NotImplementedException(); }
	}

	public class Node
	{
		public float TileDangerValue;
	}

}
