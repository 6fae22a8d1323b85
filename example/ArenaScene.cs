using Staple.Cam;
using UnityEngine;

namespace WandWars.Example
{
	/// <summary>
	/// The arena scenes the matches load by name: one layout for every stage (a cutscene level for "Cutscene"),
	/// with the level, its tile grid, a player spawn of four points, two power-up spawners and the match camera.
	/// </summary>
	public static class ArenaScene
	{
		public static void Build(Transform root, string name)
		{
			// Takes the first camera under the root, inactive ones included. A root with no camera
			// throws here.
			var camera = root.GetComponentsInChildren<Camera>(true)[0].gameObject;
			camera.AddComponent<CameraFollow>();
			camera.AddComponent<CustomVignette>();
			camera.AddComponent<CameraController>();
			camera.AddComponent<GameRenderer>();
			// z -10 keeps the camera in front of sprites lying on the z = 0 plane.
			camera.transform.position = new Vector3(0f, 0f, -10f);

			root.gameObject.AddComponent<Pathfinding>();
			var spawn = Ui.Add<PlayerSpawn>("PlayerSpawn", root);
			spawn.BallSpawnRuleType = name == "Pretrialgrounds" ? BallSpawnRuleType.DoNotSpawn : BallSpawnRuleType.NoBall;
			spawn.SpawnPoints = new PlayerSpawnPoint[4];
			for (int i = 0; i < spawn.SpawnPoints.Length; i++)
			{
				spawn.SpawnPoints[i] = Ui.Add<PlayerSpawnPoint>("SpawnPoint" + (i + 1), spawn.transform);
				// Even indices go left and indices below 2 go up, so SpawnPoint1..4 sit at (-5,
				// 2.5), (5, 2.5), (-5, -2.5) and (5, -2.5).
				spawn.SpawnPoints[i].transform.localPosition = new Vector3(i % 2 == 0 ? -5f : 5f, i < 2 ? 2.5f : -2.5f, 0f);
			}

			if (name != "Cutscene")
			{
				Ui.Add<PowerupSpawner>("PowerupSpawner1", root).transform.localPosition = new Vector3(0f, 2.5f, 0f);
				Ui.Add<PowerupSpawner>("PowerupSpawner2", root).transform.localPosition = new Vector3(0f, -2.5f, 0f);
				root.gameObject.AddComponent<Level>();
				return;
			}
			var level = root.gameObject.AddComponent<CutsceneLevel>();
			// The cutscene level uses the same four points for two, three and four players.
			level.PlayerSpawnsTwo = level.PlayerSpawnsThree = level.PlayerSpawnsFour = spawn;
		}
	}
}
