// Stand-in for the game's tile pathfinding: a grid of one-unit tiles over the arena (centred on the origin), without path search.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Staple;

namespace WandWars
{
	public class Pathfinding : SingletonBehaviour<Pathfinding>
	{
		public int Width = 16;
		public int Height = 9;

		public NodeGraph NodeGraph { get; private set; }

		protected override void Awake()
		{
			base.Awake();
			NodeGraph = new NodeGraph(Width, Height);
		}

		/// <summary>The centre of a random tile no entity stands near, or null when there is none.</summary>
		public Vector3? FindRandomLocation()
		{
			var free = NodeGraph.Nodes.Where(n => EntityTracker.Instance.Entities.All(e => ((Vector2)(e.transform.position - n.Position)).magnitude > 1f)).ToList();
			return free.Count > 0 ? free.PickRandom().Position : (Vector3?)null;
		}
	}

	public class NodeGraph
	{
		readonly int width;
		readonly int height;

		public List<Node> Nodes { get; } = new List<Node>();

		public NodeGraph(int width, int height)
		{
			this.width = width;
			this.height = height;
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
					Nodes.Add(new Node { Position = new Vector3(x + 0.5f - width / 2f, y + 0.5f - height / 2f) });
		}

		/// <summary>The tile under the position, or null outside the arena.</summary>
		public Node GetNode(Vector2 position)
		{
			int x = (int)Math.Floor(position.x + width / 2f);
			int y = (int)Math.Floor(position.y + height / 2f);
			return x >= 0 && x < width && y >= 0 && y < height ? Nodes[y * width + x] : null;
		}
	}

	public class Node
	{
		public float TileDangerValue;
		public Vector3 Position;
	}
}
